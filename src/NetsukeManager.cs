/*
 * Keeps three kinds of charm (cat, crow, frog). Each is a Netskue holding a count, a number of
 * bought slots and a factor, and slots times factor gives its capacity. A charm purchase spends
 * money through a moneyS message, raises the count, refreshes every buy button through
 * UpdButtNetskue, then reports the new count through a buy_..._netskue message. A slot purchase
 * goes from the add button through OnBuySlotNetskue to the confirmation panel, whose callback
 * spends the money, raises the slot count and saves it. Incoming messages reset, refresh, remove
 * or grant charms, and removals and grants flash an image.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NetsukeManager : MonoBehaviour
{
    private Netskue m_netskue_cat;
    private Netskue m_netskue_crow;
    private Netskue m_netskue_frog;

    private Button m_button_play;
    private Button m_button_free;
    private Image m_image_flash;
    private Image m_image_flash_2;

    private MainEndlessMode m_main_endless_mode;
    private Animator m_animator_main_endless_mode;
    private ManagerMoney m_manager_money;

    private BuySlotNetskueScript m_buy_slot_netskue;

    private void Awake()
    {
        m_main_endless_mode = transform.root.GetComponent<MainEndlessMode>();
        // The money manager is looked up before InitNetskue because each Netskue keeps this
        // reference.
        m_manager_money = transform.parent.Find("ImageMoney").GetComponent<ManagerMoney>();
        m_buy_slot_netskue = transform.Find("PanelParentBuySlot").GetComponent<BuySlotNetskueScript>();
        InitNetskue();
        m_button_play = transform.Find("ButtonPlay").GetComponent<Button>();
        m_button_free = transform.Find("ButtonFree").GetComponent<Button>();
        m_image_flash = transform.Find("ImageNetskue/ImageFlash").GetComponent<Image>();
        m_image_flash_2 = transform.Find("ImageNetskue/ImageFlash_2").GetComponent<Image>();
    }

    private void Start()
    {
        m_animator_main_endless_mode = m_main_endless_mode.GetComponent<Animator>();
        // The play button only plays HideShop on the root object's animator.
        m_button_play.onClick.AddListener(() => {m_animator_main_endless_mode.Play("HideShop"); });
        // Loading sets prices and saved slot counts before UpdateNetskue sets counts, since the
        // count setter rejects values above slots times factor.
        LoadNetskue();
        UpdateNetskue();
    }

    /// <summary>
    /// The Netskue objects already exist here because Awake, which builds them, runs before
    /// OnEnable on the same component.
    /// </summary>
    private void OnEnable()
    {
        Messenger.AddListener("StartNewGame", StartNewGame);
        Messenger.AddListener("UpdNetskue", UpdateNetskue);
        Messenger.AddListener("UpdNetskueBt", UpdateNetskueBt);
        Messenger.AddListener("NetskueCatLose", NetskueCatLose);
        Messenger.AddListener("NetskueCrowLose", NetskueCrowLose);
        Messenger.AddListener("UpdButtNetskue", UpdateButtonNetskue);
        Messenger<int>.AddListener("CAT_ADD", AddNetskueCat);
        Messenger<int>.AddListener("CROW_ADD", AddNetskueCrow);
        Messenger<int>.AddListener("FROG_ADD", AddNetskueFrog);
        m_netskue_cat.OnBuyNetskue += buy_cat_netskue;
        m_netskue_crow.OnBuyNetskue += buy_crow_netskue;
        m_netskue_frog.OnBuyNetskue += buy_frog_netskue;
        m_netskue_cat.OnBuySlotNetskue += show_buy_cat_slot;
        m_netskue_crow.OnBuySlotNetskue += show_buy_crow_slot;
        m_netskue_frog.OnBuySlotNetskue += show_buy_frog_slot;
    }

    private void OnDisable()
    {
        Messenger.RemoveListener("StartNewGame", StartNewGame);
        Messenger.RemoveListener("UpdNetskue", UpdateNetskue);
        Messenger.RemoveListener("UpdNetskueBt", UpdateNetskueBt);
        Messenger.RemoveListener("NetskueCatLose", NetskueCatLose);
        Messenger.RemoveListener("NetskueCrowLose", NetskueCrowLose);
        Messenger.RemoveListener("UpdButtNetskue", UpdateButtonNetskue);
        Messenger<int>.RemoveListener("CAT_ADD", AddNetskueCat);
        Messenger<int>.RemoveListener("CROW_ADD", AddNetskueCrow);
        Messenger<int>.RemoveListener("FROG_ADD", AddNetskueFrog);
        m_netskue_cat.OnBuyNetskue -= buy_cat_netskue;
        m_netskue_crow.OnBuyNetskue -= buy_crow_netskue;
        m_netskue_frog.OnBuyNetskue -= buy_frog_netskue;
        m_netskue_cat.OnBuySlotNetskue -= show_buy_cat_slot;
        m_netskue_crow.OnBuySlotNetskue -= show_buy_crow_slot;
        m_netskue_frog.OnBuySlotNetskue -= show_buy_frog_slot;
    }

    /// <summary>
    /// Rebroadcasts all three current counts so the buy_..._netskue listeners get the state at the
    /// start of a game.
    /// </summary>
    private void StartNewGame()
    {
        buy_cat_netskue();
        buy_crow_netskue();
        buy_frog_netskue();
    }

    private void UpdateNetskue()
    {
        // A new run starts with one cat charm and no crow or frog charms. Bought slots are kept.
        m_netskue_cat.CountNetskue = 1;
        m_netskue_crow.CountNetskue = 0;
        m_netskue_frog.CountNetskue = 0;
        m_netskue_cat.update_button();
        m_netskue_crow.update_button();
        m_netskue_frog.update_button();
    }

    /// <summary>
    /// Refreshes buttons without changing counts. UpdateButtonNetskue does the same for the
    /// UpdButtNetskue message.
    /// </summary>
    private void UpdateNetskueBt()
    {
        m_netskue_cat.update_button();
        m_netskue_crow.update_button();
        m_netskue_frog.update_button();
    }

    private void NetskueCatLose()
    {
        // The setter stores a negative value as 0, so a loss at zero leaves the count at 0 but
        // still flashes red.
        m_netskue_cat.CountNetskue--;
        StartCoroutine(ImageFlashBlink(Color.red));
    }

    private void NetskueCrowLose()
    {
        m_netskue_crow.CountNetskue--;
        StartCoroutine(ImageFlash_2Blink(Color.red));
    }

    private void AddNetskueCat(int count)
    {
        // Nothing happens once the count is at capacity. Otherwise the count rises and is
        // broadcast as after a purchase.
        if(m_netskue_cat.is_possible_to_add_netskue() == false)
        {
            return;
        }
        m_netskue_cat.CountNetskue += count;
        buy_cat_netskue();
        StartCoroutine(ImageFlashBlink(Color.green));
    }

    private void AddNetskueCrow(int count)
    {
        if (m_netskue_crow.is_possible_to_add_netskue() == false)
        {
            return;
        }
        // value is the free room. A grant larger than it is cut to it, so the charms fill up.
        // With a capacity of 10, a count of 7 and a grant of 5, it adds 3, giving 10.
        int value = m_netskue_crow.get_max_slot() - m_netskue_crow.CountNetskue;
        int count_netskue = count;
        if (value < count_netskue)
        {
            count_netskue = value;
        }
        m_netskue_crow.CountNetskue += count_netskue;
        buy_crow_netskue();
        StartCoroutine(ImageFlash_2Blink(Color.green));
    }

    private void AddNetskueFrog(int count) 
    {
        if (m_netskue_frog.is_possible_to_add_netskue() == false)
        {
            return;
        }
        m_netskue_frog.CountNetskue += count;
        buy_frog_netskue();
    }

    private void UpdateButtonNetskue()
    {
        m_netskue_cat.update_button();
        m_netskue_crow.update_button();
        m_netskue_frog.update_button();
    }

    private void LoadNetskue()
    {
        // Prices per charm are cat 5, crow 3 and frog 2. Without a saved value the cat starts with
        // 2 slots, and crow and frog keep the Netskue default of 1.
        m_netskue_cat.Cost = 5;
        m_netskue_crow.Cost = 3;
        m_netskue_frog.Cost = 2;

        if (SaveLoadManager.HasKey(SaveLoadManager.Type.SLOT_CAT))
        {
            m_netskue_cat.Slot = SaveLoadManager.GetInt(SaveLoadManager.Type.SLOT_CAT);
        }
        else
        {
            m_netskue_cat.Slot = 2;
        }

        if (SaveLoadManager.HasKey(SaveLoadManager.Type.SLOT_CROW))
        {
            m_netskue_crow.Slot = SaveLoadManager.GetInt(SaveLoadManager.Type.SLOT_CROW);
        }

        if (SaveLoadManager.HasKey(SaveLoadManager.Type.SLOT_FROG))
        {
            m_netskue_frog.Slot = SaveLoadManager.GetInt(SaveLoadManager.Type.SLOT_FROG);
        }
        // Set after Slot so the capacity is known when the setter checks the value.
        m_netskue_cat.CountNetskue = 1;
    }

    private void InitNetskue()
    {
        // The numbers after the save key are base slot price, capacity limit and factor: cat 30, 9
        // and the default 1; crow 10, 220 and 10; frog 100, 2 and 1. The crow gains 10 places per
        // slot, so its capacity runs 10, 20 and on up to 220.
        m_netskue_cat = new Netskue(m_manager_money,
                                    transform.Find("ImageNetskue/TextCat").GetComponent<Text>(),
                                    transform.Find("PanelCat/NetsukeCat/TextCatSlot").GetComponent<Text>(),
                                    transform.Find("PanelCat/NetsukeCat/TextCost").GetComponent<Text>(),
                                    transform.Find("PanelCat/ButtonBuy").GetComponent<Button>(),
                                    transform.Find("PanelCat/ButtonAdd").GetComponent<Button>(),
                                    SaveLoadManager.Type.SLOT_CAT,
                                    30,9);

        m_netskue_crow = new Netskue(m_manager_money,
                                     transform.Find("ImageNetskue/TextCrow").GetComponent<Text>(),
                                     transform.Find("PanelCrow/NetsukeCrow/TextCrowSlot").GetComponent<Text>(),
                                     transform.Find("PanelCrow/NetsukeCrow/TextCost").GetComponent<Text>(),
                                     transform.Find("PanelCrow/ButtonBuy").GetComponent<Button>(),
                                     transform.Find("PanelCrow/ButtonAdd").GetComponent<Button>(),
                                     SaveLoadManager.Type.SLOT_CROW,
                                     10,220, 10);

        m_netskue_frog = new Netskue(m_manager_money,
                                     transform.Find("ImageNetskue/TextFrog").GetComponent<Text>(),
                                     transform.Find("PanelFrog/NetsukeFrog/TextFrogSlot").GetComponent<Text>(),                                     
                                     transform.Find("PanelFrog/NetsukeFrog/TextCost").GetComponent<Text>(),
                                     transform.Find("PanelFrog/ButtonBuy").GetComponent<Button>(),
                                     transform.Find("PanelFrog/ButtonAdd").GetComponent<Button>(),
                                     SaveLoadManager.Type.SLOT_FROG,
                                     100, 2, 1);
    }

    private void buy_cat_netskue()
    {
        // The total count is broadcast, not the change, so listeners get the full value after each
        // purchase or grant.
        Messenger<int>.Broadcast("buy_cat_netskue", m_netskue_cat.CountNetskue);
    }

    private void buy_crow_netskue()
    {
        Messenger<int>.Broadcast("buy_crow_netskue", m_netskue_crow.CountNetskue);
    }

    private void buy_frog_netskue()
    {
        Messenger<int>.Broadcast("buy_frog_netskue", m_netskue_frog.CountNetskue);
    }

    private void show_buy_cat_slot(int cost)
    {
        // The price passed in is only displayed. The panel callback calls buy_slot_netskue, which
        // works out the price again from the current slot count.
        m_buy_slot_netskue.ShowPanel(cost, delegate() { m_netskue_cat.buy_slot_netskue(); });
    }

    private void show_buy_crow_slot(int cost)
    {
        m_buy_slot_netskue.ShowPanel(cost, delegate () { m_netskue_crow.buy_slot_netskue(); });
    }

    private void show_buy_frog_slot(int cost)
    {
        m_buy_slot_netskue.ShowPanel(cost, delegate () { m_netskue_frog.buy_slot_netskue(); });
    }

    /// <summary>
    /// Shows the flash image in the given color for 0.2 seconds. The cat uses the first image and
    /// the crow the second.
    /// </summary>
    IEnumerator ImageFlashBlink(Color c)
    {
        m_image_flash.color = c;
        m_image_flash.enabled = true;
        yield return new WaitForSeconds(0.2f);
        m_image_flash.enabled = false;
    }

    IEnumerator ImageFlash_2Blink(Color c)
    {
        m_image_flash_2.color = c;
        m_image_flash_2.enabled = true;
        yield return new WaitForSeconds(0.2f);
        m_image_flash_2.enabled = false;
    }

    /// <summary>
    /// One charm type: count, bought slots, price per charm, slot price base, capacity limit and
    /// factor, plus the labels and buttons that show them.
    /// </summary>
    private class Netskue
    {
        public delegate void BuyNetskue();
        public delegate void BuySlotNetskue(int cost);
        /// <summary>
        /// Bought slots. Capacity is m_slot * m_factor.
        /// </summary>
        private int m_slot = 1;
        private int m_count_netskue;
        private int m_cost;
        private int m_base_cost_slot = 30;
        /// <summary>
        /// Upper limit for capacity. Once slots times factor reaches it, the add-slot button is
        /// hidden.
        /// </summary>
        private int m_max_slot = 1;

        private Text m_text_count_netskue;
        private Text m_text_slot;
        private Text m_text_cost;
        private Button m_button_add_slot;
        private Button m_button_buy;
        private SaveLoadManager.Type m_type_slot;
        private ManagerMoney m_manager_money;
        private int m_factor = 1;

        public event BuyNetskue OnBuyNetskue;
        public event BuySlotNetskue OnBuySlotNetskue;

        public Netskue(ManagerMoney manager_money,Text t_count, Text t_slot, Text t_cost, 
                        Button buy, Button add_slot, SaveLoadManager.Type type_slot,
                        int base_cost_slot, int max_slot, int factor = 1)
        {
            m_manager_money = manager_money;
            m_text_count_netskue = t_count;
            m_text_slot = t_slot;
            m_text_cost = t_cost;
            m_button_add_slot = add_slot;
            m_button_buy = buy;
            this.m_type_slot = type_slot;
            this.m_base_cost_slot = base_cost_slot;
            this.m_max_slot = max_slot;
            this.m_factor = factor;
            // Shows the count as 0 against the starting capacity until counts are set.
            update_slot_text();
            m_button_add_slot.onClick.AddListener(add_slot_for_netskue);
            m_button_buy.onClick.AddListener(buy_netskue);
        }

        public void update_button()
        {
            // Buy is enabled only when the price is affordable and the count is below capacity.
            if(m_cost > m_manager_money.Money || m_count_netskue >= (m_slot * m_factor))
            {
                m_button_buy.interactable = false;
            }
            else
            {
                m_button_buy.interactable = true;
            }

            // Example for the frog (factor 1, limit 2): at 2 slots the add button is deactivated.
            // At 1 slot it is enabled when 100 × 1 = 100 fits the money.
            if((m_slot * m_factor) >= m_max_slot)
            {
                m_button_add_slot.gameObject.SetActive(false);
            }
            else
            {
                if((m_base_cost_slot*m_slot) > m_manager_money.Money)
                {
                    m_button_add_slot.interactable = false;
                }
                else
                {
                    m_button_add_slot.interactable = true;
                }
            }
        }

        public int CountNetskue
        {
            set
            {
                // A value above capacity is ignored, leaving the count as it was. A negative value
                // is stored as 0.
                if (value > (m_slot*m_factor))
                {
                    return;
                }
                m_count_netskue = value;
                if(m_count_netskue < 0)
                {
                    m_count_netskue = 0;
                }
                
                update_slot_text();
            }

            get
            {
                return m_count_netskue;
            }
        }

        public int Slot
        {
            set
            {
                m_slot = value;
                update_slot_text();
            }

            get
            {
                return m_slot;
            }
        }

        public int Cost
        {
            set
            {
                m_cost = value;
                m_text_cost.text = m_cost.ToString();
            }

            get
            {
                return m_cost;
            }
        }

        public void buy_slot_netskue()
        {
            // The price uses the slot count before the increment. A cat at 2 slots pays 60 and
            // moves to 3, so its next slot costs 90. The new count is saved under this type's key.
            Messenger<int>.Broadcast("moneyS", -(m_base_cost_slot*m_slot));
            Slot++;
            // Refreshes all three types, since the spend changes what each one can afford.
            Messenger.Broadcast("UpdButtNetskue");
            SaveLoadManager.SetInt(m_type_slot, Slot);
            SaveLoadManager.save_all();
        }

        public bool is_possible_to_add_netskue()
        {
            return m_count_netskue < (m_slot*m_factor);
        }

        /// <summary>
        /// Returns the current capacity, slots times factor, not the m_max_slot limit.
        /// </summary>
        public int get_max_slot()
        {
            return m_slot*m_factor;
        }

        private void update_slot_text()
        {
            m_text_slot.text = m_count_netskue.ToString() + "/" + (m_slot*m_factor).ToString();
            m_text_count_netskue.text = m_count_netskue.ToString(); 
        }

        /// <summary>
        /// This adds m_factor, not 1, per purchase, up to the capacity.
        /// </summary>
        private void buy_netskue()
        {
            Messenger<int>.Broadcast("moneyS", -m_cost);
            // Min keeps the value within the setter's limit, which would otherwise drop the
            // purchase. A crow at 7 of 10 goes to 10, not 17.
            CountNetskue = Mathf.Min(CountNetskue + m_factor, get_max_slot());
            Messenger.Broadcast("UpdButtNetskue");
            if(OnBuyNetskue != null)
            {
                OnBuyNetskue();
            }
        }

        private void add_slot_for_netskue()
        {
            // Only raises OnBuySlotNetskue with base price times slots. Money is spent later, in
            // buy_slot_netskue, if the panel's buy button is pressed.
            if(OnBuySlotNetskue != null)
            {
                OnBuySlotNetskue(m_base_cost_slot * m_slot);
            }
        }
    }

}

/*
 * Shows a confirmation panel for buying a slot. ShowPanel stores the purchase callback, writes the
 * cost on the buy button and plays the Show animation. Buy runs the stored callback, if one was
 * given, and then hides the panel, while Cancel only hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuySlotNetskueScript : MonoBehaviour
{
    public delegate void DelegateBuy();
    private Animator m_animator;
    private Button m_button_close;
    private Button m_button_buy;
    private Text m_text_cost;
    private DelegateBuy m_buy_delegate;

    private void Awake()
    {
        m_animator = transform.GetComponent<Animator>();
        m_button_close = transform.Find("PanelBuySlot/ButtonCancel").GetComponent<Button>();
        m_button_buy = transform.Find("PanelBuySlot/ButtonBuy").GetComponent<Button>();
        m_text_cost = transform.Find("PanelBuySlot/ButtonBuy/TextMoney").GetComponent<Text>();
    }

    private void Start()
    {
        m_button_close.onClick.AddListener(ClickCancel);
        m_button_buy.onClick.AddListener(ClickBuy);
    }

    public void ShowPanel(int cost, DelegateBuy buy_delegate)
    {
        // Each call replaces the earlier callback, so Buy acts only on the most recent request.
        m_buy_delegate = buy_delegate;
        m_text_cost.text = cost.ToString();
        m_animator.Play("Show");
    }

    private void ClickCancel()
    {
        m_animator.Play("Hide");
    }

    private void ClickBuy()
    {
        if(m_buy_delegate != null)
        {
            m_buy_delegate();
        }
        m_animator.Play("Hide");
    }

}

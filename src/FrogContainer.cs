/*
 * Holds the roll a frog's tongue catches. The trigger takes the first Money-layer object touched
 * while empty, copies its sprite, rotation, type and amount, and removes it through
 * destroy_bullet_2. eat_end then broadcasts the payout by type and empties the container, so each
 * catch pays once.
 */
using UnityEngine;
using UnityEngine.UI;

public class FrogContainer : MonoBehaviour
{
    private SpriteRenderer m_roll_container;
    private bool m_is_roll;
    private Constants.TypeMoney m_curr_type_money;
    private int m_curr_amount_money;
    void Awake()
    {
        m_roll_container = GetComponent<SpriteRenderer>();
    }

    void OnEnable()
    {
        m_is_roll = false;
        m_roll_container.sprite = null;
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        // One roll at a time; later contacts are ignored until eat_end clears the flag.
        if (m_is_roll)
            return;

        if (coll.gameObject.layer == LayerMask.NameToLayer("Money"))
        {
            m_is_roll = true;
            m_roll_container.sprite =  coll.gameObject.transform.GetComponent<SpriteRenderer>().sprite; 
            m_roll_container.transform.rotation = coll.gameObject.transform.rotation;

            RollsScript rs = coll.gameObject.transform.GetComponent<RollsScript>();
            m_curr_type_money = rs.m_type_money;
            m_curr_amount_money = rs.m_money;
            rs.destroy_bullet_2();
            return;
        }
    }

    public void eat_end()
    {
        // Same payout rules as Crow_2: MONEY adds with TxG text, BAD_MONEY subtracts with TxR
        // text, and CAT, FROG and CROW go to their add messages.
        if (m_is_roll)
        {
            if (m_curr_type_money == Constants.TypeMoney.MONEY)
            {
                Messenger<int>.Broadcast("money", m_curr_amount_money);
                Messenger<Vector3, string>.Broadcast("TxG", transform.position, m_curr_amount_money.ToString());
            }
            if (m_curr_type_money == Constants.TypeMoney.BAD_MONEY)
            {
                Messenger<int>.Broadcast("money", -m_curr_amount_money);
                Messenger<Vector3, string>.Broadcast("TxR", transform.position, (-m_curr_amount_money).ToString());
            }
            if (m_curr_type_money == Constants.TypeMoney.CAT)
            {
                Messenger<int>.Broadcast("CAT_ADD", m_curr_amount_money);
            }
            if (m_curr_type_money == Constants.TypeMoney.FROG)
            {
                Messenger<int>.Broadcast("FROG_ADD", m_curr_amount_money);
            }
            if (m_curr_type_money == Constants.TypeMoney.CROW)
            {
                Messenger<int>.Broadcast("CROW_ADD", m_curr_amount_money);
            }
        }
        // Cleared even when nothing was caught, ready for the next eat.
        m_is_roll = false;
        m_roll_container.sprite = null;
    }
}

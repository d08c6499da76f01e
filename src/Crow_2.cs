/*
 * Drives one pooled crow that a spawner aims at a money roll. It pushes toward the roll with
 * physics forces, slows to an attack approach once close, grabs the first Money-layer object it
 * touches, then flies off toward the spawner's mirrored side. Update counts down a lifetime that
 * FixedUpdate checks on each physics step, and the carried roll decides what destroy_bullet pays
 * out. OnEnable resets the pooled state, so to_move_roll must run after the crow is enabled or the
 * target it sets is wiped. Despawning detaches the crow from its parent, which frees a slot in the
 * spawner's container.
 */
using UnityEngine;

public class Crow_2 : AbstractBulletScript
{
    enum State
    {
        MOVE_TO_ROLL,
        ATTACK_ROLL,
        FLY_AWAY,
    }

    /// <summary>
    /// Only MOVE_TO_ROLL and ATTACK_ROLL follow the roll on each step; FLY_AWAY keeps whatever
    /// target m_move_position already holds.
    /// </summary>
    private State m_state;
    protected Rigidbody2D m_rb2d;
    /// <summary>
    /// Unflipped scale captured in Awake, so mirroring in FixedUpdate always starts from the
    /// original magnitude instead of toggling the sign on each step.
    /// </summary>
    private Vector3 m_local_scale;

    private Transform m_move_roll;
    private SpriteRenderer m_roll_container;
    /// <summary>
    /// Set once a roll is grabbed; it blocks further grabs and makes destroy_bullet pay out.
    /// </summary>
    private bool m_is_roll;
    
    private Vector3 m_move_position;
    private Vector3 m_direction;

    /// <summary>
    /// Remaining lifetime in seconds, refilled from m_TimeLeft on each enable.
    /// </summary>
    private float m_left_cooldown;

    public float m_TimeLeft = 15f;
    private float m_speed_fly = 1f;
    /// <summary>
    /// Force scale used in ATTACK_ROLL, a twentieth of m_speed_fly.
    /// </summary>
    private float m_speed_attack_fly = 0.05f;

    private float m_speed = 1f;

    private Animator m_animator;

    private Transform m_spawner;

    public GameObject m_puff;

    private Constants.TypeMoney m_curr_type_money;
    private int m_curr_amount_money;

    void Awake()
    {
        m_rb2d = GetComponent<Rigidbody2D>();
        m_animator = GetComponent<Animator>();

        m_local_scale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
        m_move_position = new Vector3(100, 5);

        m_roll_container = transform.Find("RollСontainer").GetComponent<SpriteRenderer>();
    }

    private void DiasableCrow()
    {
        transform.parent = null;
        SimplePool.Despawn(gameObject);
    }

    /// <summary>
    /// Pays out the carried roll by its type: MONEY adds the amount and shows it as TxG text,
    /// BAD_MONEY subtracts it with TxR text, and CAT, FROG and CROW send the amount to their own
    /// add messages.
    /// </summary>
    private void KillCrow()
    {
        transform.parent = null;
        SimplePool.Despawn(gameObject);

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
        if (m_puff != null)
        {
            SimplePool.Spawn(m_puff, transform.position, transform.rotation);
        }
    }

    /// <summary>
    /// Death without a carried roll: only the puff effect, no payout.
    /// </summary>
    private void KillCrow_2()
    {
        transform.parent = null;
        SimplePool.Despawn(gameObject);

        if (m_puff != null)
        {
            SimplePool.Spawn(m_puff, transform.position, transform.rotation);
        }
    }

    void OnEnable()
    {
        m_left_cooldown = m_TimeLeft;
        m_animator.SetBool("is_attack", false);

        m_speed = m_speed_fly;

        m_is_roll = false;
        m_roll_container.sprite = null;
        m_move_roll = null;
    }

    void Update()
    {
        m_left_cooldown -= Time.deltaTime;
    }

    /// <summary>
    /// While empty-handed, touching any Money-layer object takes its sprite, rotation, type and
    /// amount, removes the roll through destroy_bullet_2 and switches to normal flight.
    /// </summary>
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (m_is_roll)
            return;
        
        if (coll.gameObject.layer == LayerMask.NameToLayer("Money"))
        {
            m_state = State.FLY_AWAY;
            
            // Targets twice the mirrored spawner x and 3 to 9 units above it, since the int
            // Random.Range excludes 10; a spawner at (12, 3) gives a target of (-24, 6..12).
            m_move_position = new Vector3(-m_spawner.position.x * 2, m_spawner.position.y + Random.Range(3, 10));

            m_animator.SetBool("is_attack", false);
            m_speed = m_speed_fly;
            m_is_roll = true;
            m_roll_container.sprite = coll.gameObject.transform.GetComponent<SpriteRenderer>().sprite;
            m_roll_container.transform.rotation = coll.gameObject.transform.rotation;

            RollsScript rs = coll.gameObject.transform.GetComponent<RollsScript>();
            m_curr_type_money = rs.m_type_money;
            m_curr_amount_money = rs.m_money;

            rs.destroy_bullet_2();
            return;
        }
    }

    public void FixedUpdate()
    {
        if (m_left_cooldown <= 0)
        {
            DiasableCrow();
            return;
        }

        // Without a target the crow retreats to the mirrored spawner x, and the y offset of -2 to
        // 1 is redrawn on every step; a spawner at (12, 3) gives (-12, 1..4).
        if (m_move_roll == null)
        {
            m_state = State.FLY_AWAY;
            
            m_animator.SetBool("is_attack", false);
            m_move_position = new Vector3(-m_spawner.position.x, m_spawner.position.y + Random.Range(-2, 2));
            m_speed = m_speed_fly;
        }

        if (m_state == State.MOVE_TO_ROLL)
        {
            // The roll was removed by something else, so the crow gives up and flies away.
            if (!m_move_roll.gameObject.activeSelf)
            {
                m_state = State.FLY_AWAY;
                m_move_position = new Vector3(-m_spawner.position.x, m_spawner.position.y + Random.Range(-2, 2));
                return;
            }

            m_move_position = m_move_roll.position;
            // Within 2.5 units it switches to the attack animation and the slow force; the return
            // skips this step's push.
            if (Vector2.Distance(transform.position, m_move_position) < 2.5f)
            {
                m_state = State.ATTACK_ROLL;
                m_animator.SetBool("is_attack", true);
                m_speed = m_speed_attack_fly;
                return;
            }
        }

        if (m_state == State.ATTACK_ROLL)
        {
            if (!m_move_roll.gameObject.activeSelf)
            {
                m_state = State.FLY_AWAY;
                m_animator.SetBool("is_attack", false);
                m_move_position = new Vector3(-m_spawner.position.x, m_spawner.position.y + Random.Range(-2, 2));
                m_speed = m_speed_fly;
                return;
            }

            m_move_position = m_move_roll.position;
            
        }

        // Each step adds a unit direction times m_speed as force, so velocity builds up over
        // repeated pushes rather than being set directly.
        m_direction = (m_move_position - transform.position).normalized;
        // Facing follows the horizontal push: original scale when moving right, mirrored
        // otherwise, including a purely vertical push.
        if (m_direction.x > 0)
        {
            transform.localScale = new Vector3(m_local_scale.x, m_local_scale.y, m_local_scale.z);
        }
        else
        {
            transform.localScale = new Vector3(-m_local_scale.x, m_local_scale.y, m_local_scale.z);
        }
        m_rb2d.AddForce(m_direction * m_speed);
    }

    /// <summary>
    /// Aims the crow at roll and stores the spawner for later fly-away targets.
    /// </summary>
    public void to_move_roll(Transform spawner, Transform roll)
    {
        m_state = State.MOVE_TO_ROLL;
        m_move_roll = roll;
        m_move_position = roll.position;
        m_speed = m_speed_fly;
        m_spawner = spawner;
    }

    /// <summary>
    /// Killed from outside: pays out only when a roll is carried.
    /// </summary>
    public override void destroy_bullet()
    {
        if (m_is_roll)
        {
            KillCrow();
        }
        else
        {
            KillCrow_2();
        }
    }

    /// <summary>
    /// Facing comes from movement on each physics step, so the requested direction is ignored.
    /// </summary>
    protected override void set_direction(Constants.Direction v)
    {
    }

    /// <summary>
    /// Removal without payout or puff effect.
    /// </summary>
    public override void destroy_bullet_2()
    {
        DiasableCrow();
    }
}

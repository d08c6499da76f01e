/*
 * Runs a pooled frog as a chain of short coroutines: each behavior run waits 0.4 s, dispatches on
 * m_state_forg, and the handler sets the next state and starts the next run. The frog wanders to
 * random points or to the nearest money roll in a fixed sensor strip, hopping with impulses, and
 * stops to eat when a roll is just ahead. The JUMP and eat steps hand control to the animator;
 * jump, jump_end, eat_roll_end and eat_end apply the hop, restart the chain or pay out through the
 * tongue's FrogContainer. A StartNewGame message despawns the frog with a puff.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Frog : MonoBehaviour {
    
    public enum StateFrog
    {
        IDLE,
        FIND_ROLL,
        EAT_ROLL,

        FIND_RANDOM_MOVE_TO_POINT,
        MOVE,

        LEFT,

        JUMP,
    }

    public StateFrog m_state_forg;
    public float m_speed = 1;

    private Animator m_animator;
    /// <summary>
    /// Jump impulse direction, diagonally up toward the facing side; update_direction keeps it in
    /// step with m_direction.
    /// </summary>
    private Vector3 m_vec_direction = new Vector3(-1, 1, 0);
    private Constants.Direction m_direction = Constants.Direction.LEFT;
    private Vector3 m_move_to_point = new Vector3(0, 0, 0);
    private Vector3 m_local_scale;
    /// <summary>
    /// Size of the search box; find_random_move_to_point also draws random x targets from its half
    /// width.
    /// </summary>
    private Vector2 m_size_sensor = new Vector2(12, 1);
    private Rigidbody2D m_rb2d;
    private FrogContainer m_frog_container;
    /// <summary>
    /// Used as a world position, not relative to the frog: the search strip and all move targets
    /// sit at y -1.2.
    /// </summary>
    private Vector3 m_sensor_position = new Vector3(0, -1.2f, 0);

    private Transform m_move_roll;
    private bool m_is_left;
    /// <summary>
    /// True while the frog heads for a chosen roll, so move_to_point can notice that roll
    /// vanishing.
    /// </summary>
    private bool m_is_eat;

    public GameObject m_puff;

    void Awake()
    {
        m_rb2d = GetComponent<Rigidbody2D>();
        m_animator = GetComponent<Animator>();

        m_local_scale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
        m_frog_container = transform.Find("tongue").GetComponent<FrogContainer>();
    }

    void Start () {
        // Seeds Unity's shared random generator from the current millisecond, which affects every
        // script that uses Random.
        Random.InitState(System.DateTime.Now.Millisecond);
    }

    void OnEnable()
    {
        m_is_left = false;
        m_is_eat = false;
        m_move_roll = null;

        // Первое действие
        m_state_forg = StateFrog.FIND_RANDOM_MOVE_TO_POINT;
        StartCoroutine(behavior());
        // Subscribed on enable and removed on disable, so a frog reused from the pool never holds
        // two subscriptions.
        Messenger.AddListener("StartNewGame", StartNewGame);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("StartNewGame", StartNewGame);
    }

    private void StartNewGame()
    {
        StopAllCoroutines();
        transform.parent = null;
        SimplePool.Despawn(gameObject);
        if (m_puff != null)
        {
            SimplePool.Spawn(m_puff, transform.position, transform.rotation);
        }
    }
    private void jump()
    {
        // The int range 1..8 adds 0.01 to 0.08 to m_speed, so successive hops differ slightly.
        float sp = Random.Range(1, 9) / 100.0f;
        m_rb2d.AddForce(m_vec_direction * (m_speed + sp) , ForceMode2D.Impulse);
    }

    private void jump_end()
    {
        if (m_is_left)
        {
            m_state_forg = StateFrog.LEFT;
        }
        m_state_forg = StateFrog.FIND_ROLL;
        StartCoroutine(behavior());
    }

    /// <summary>
    /// Tells the tongue to pay out whatever it caught.
    /// </summary>
    private void eat_roll_end()
    {
        m_frog_container.eat_end();
    }

    private void eat_end()
    {
        m_state_forg = StateFrog.FIND_ROLL;
        StartCoroutine(behavior());
    }

    /// <summary>
    /// Most handlers end by starting the next run; JUMP, EAT_ROLL, LEFT and a successful eat inside
    /// idle or move_to_point leave the chain stopped.
    /// </summary>
    private IEnumerator behavior()
    {
        yield return new WaitForSeconds(0.4f);

        switch (m_state_forg)
        {
            case StateFrog.IDLE:
                idle();
                break;
            case StateFrog.FIND_RANDOM_MOVE_TO_POINT:
                find_random_move_to_point();
                break;
            case StateFrog.MOVE:
                move_to_point();
                break;
            case StateFrog.JUMP:
                // The chain pauses here; jump_end restarts it with FIND_ROLL.
                m_animator.SetTrigger("jump");
                break;
            case StateFrog.FIND_ROLL:
                find_roll();
                break;
            case StateFrog.EAT_ROLL:
                eat();
                break;
            case StateFrog.LEFT:
                break;
        }
    }

    /// <summary>
    /// Probes a 1x1 box 0.6 units in front of the frog on the Money layer; on a hit it starts the
    /// eat animation and returns true, and the caller then stops the chain.
    /// </summary>
    private bool eat()
    {
        Vector3 v = new Vector3(0.6f, 0);
        if (m_direction == Constants.Direction.LEFT)
        {
            v = new Vector3(-0.6f, 0);
        }
   
        int layerMask = 0;
        layerMask |= 1 << LayerMask.NameToLayer("Money");

        v += transform.position;
        Collider2D roll = Physics2D.OverlapBox(v, 
                                    new Vector2(1f, 1f),
                                    0, 
                                    layerMask);
        if (roll != null)
        {
            // Once eating starts, the roll no longer needs watching for disappearance.
            m_is_eat = false;
            m_animator.SetTrigger("eat");
            return true;
        }
        return false;
    }

    private void find_roll()
    {
        int layerMask = 0;
        layerMask |= 1 << LayerMask.NameToLayer("Money");
        // One 12x1 strip centred on the world point (0, -1.2), not around the frog.
        Collider2D[] rolls = Physics2D.OverlapBoxAll(m_sensor_position,
                                        m_size_sensor,
                                        0,
                                        layerMask);

        if (rolls.Length > 0)
        {
            // The nearest collider wins; on equal distances the first one found is kept.
            float min = 1000;
            float distance = 0;
            for (int i = 0; i < rolls.Length; i++)
            {
                distance = Vector3.Distance(transform.position, rolls[i].transform.position);
                if (distance < min)
                {
                    m_move_roll = rolls[i].gameObject.transform;
                    min = distance;
                }
            }
            // Only the roll's x is used; the target stays on the sensor's y line.
            m_move_to_point = new Vector3(m_move_roll.position.x, m_sensor_position.y);
                
            m_state_forg = StateFrog.MOVE;

            m_is_eat = true;
        }
        else if(m_state_forg != StateFrog.MOVE)
        {
            m_state_forg = StateFrog.IDLE;
        }

        StartCoroutine(behavior());
    }

    private void idle()
    {
        if (eat())
            return;

        // Two independent draws of 0..99: 11% of the time it idles again, otherwise 91% of the
        // rest searches for a roll and the remainder wanders, giving about 81% search and 8%
        // wander overall.
        if (Random.Range(0, 100) <= 10)
        {
            StartCoroutine(behavior());
            return;
        }

        if (Random.Range(0, 100) <= 90)
        {
            m_state_forg = StateFrog.FIND_ROLL;
            StartCoroutine(behavior());
            return;
        }

        m_state_forg = StateFrog.FIND_RANDOM_MOVE_TO_POINT;
        StartCoroutine(behavior());
    }

    private void find_random_move_to_point()
    {
        // A float x anywhere from -6 to 6 with the default 12-wide sensor.
        float range = Random.Range(- m_size_sensor.x / 2 , m_size_sensor.x / 2);
        m_move_to_point = new Vector3(range, m_sensor_position.y);
        m_state_forg = StateFrog.MOVE;
        StartCoroutine(behavior());
    }
    
    private void move_to_point()
    {
        if (eat())
            return;

        update_direction(m_move_to_point);

        // Within 0.9 units counts as arrived, and the frog idles.
        if (Vector3.Distance(transform.position, m_move_to_point) < 0.9f)
        {
            m_state_forg = StateFrog.IDLE;

            StartCoroutine(behavior());
            return;
        }

        // The chosen roll was taken elsewhere, so it searches again instead of hopping to an empty
        // spot.
        if (m_is_eat && m_move_roll != null && !m_move_roll.gameObject.activeSelf)
        {
            m_move_roll = null;
            m_state_forg = StateFrog.FIND_ROLL;
            m_is_eat = false;

            StartCoroutine(behavior());
            return;
        }

        // Otherwise one more hop; jump_end brings control back into the chain.
        m_state_forg = StateFrog.JUMP;
        StartCoroutine(behavior());
    }

    public void update_direction (Vector3 point)
    {
        if (Vector3.Normalize(point - transform.position).x > 0)
        {
            m_direction = Constants.Direction.RIGHT;
        }
        else
        {
            m_direction = Constants.Direction.LEFT;
        }

        update_direction();
    }

    /// <summary>
    /// Left keeps the original scale and right mirrors it, the reverse of Crow_2's mapping; the
    /// impulse vector flips along with it.
    /// </summary>
    public void update_direction()
    {
        if (m_direction == Constants.Direction.LEFT)
        {
            transform.localScale = new Vector3(m_local_scale.x, m_local_scale.y, m_local_scale.z);
            m_vec_direction = new Vector3(-1, 1, 0);
        }
        else
        {
            transform.localScale = new Vector3(-m_local_scale.x, m_local_scale.y, m_local_scale.z);
            m_vec_direction = new Vector3(1, 1, 0);
        }
    }

    /// <summary>
    /// Editor view: a red line to the target, the yellow search strip, and the green eat probe,
    /// which is drawn on the left side only.
    /// </summary>
    void OnDrawGizmos()
    {
        Color col = Color.red;
        Gizmos.color = col;
        Gizmos.DrawLine(transform.position, m_move_to_point);

        // глаза
        col = Color.yellow;
        col.a = 0.65f;
        Gizmos.color = col;
        Vector3 pos = new Vector3(-0.5f, 0);
        Gizmos.DrawCube(m_sensor_position, new Vector3(12, 1));

        col = Color.green;
        col.a = 0.65f;
        Gizmos.color = col;
        pos = new Vector3(-0.6f, 0);
        pos += transform.position;
        Gizmos.DrawCube(pos, new Vector3(1, 1));
    }
}

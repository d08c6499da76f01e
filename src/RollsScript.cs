/*
 * A pooled thrown item. OnEnable resets the lifetime and the launch. The first FixedUpdate applies
 * one impulse along the direction chosen by set_direction, and the item spins until its first
 * collision. When the lifetime runs out it despawns and leaves a puff. destroy_bullet grants a
 * reward that depends on m_type_money; destroy_bullet_2 only despawns.
 */
using UnityEngine;

public class RollsScript : AbstractBulletScript {

	public Constants.TypeMoney m_type_money = Constants.TypeMoney.MONEY;

	public float m_speed = 1f;
	private Vector3 m_vec_direction = new Vector3(1f, 0f, 0f);
	public float m_speed_rot = 1f;
	public int m_money = 1;
	private Rigidbody2D m_rb2d;

	/// <summary>
	/// Lifetime in seconds, copied into the countdown on every enable. setCoolDown can replace it
	/// afterwards.
	/// </summary>
	public float m_TimeLeft = 7f;
	private float m_left_cooldown;
	private float m_curr_rot;
	private Vector3 m_local_scale;
	private bool m_impulse = false;

	public GameObject m_puff;

	private bool is_enable_rot = true;

	void Awake() {
		m_type_bullet = Constants.TypeBullet.MONEY;
		// Taken once in Awake, so set_direction always flips from the original scale and never
		// from an already mirrored one.
		m_local_scale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
		m_rb2d = GetComponent<Rigidbody2D>();
		m_curr_rot = m_speed_rot;
	}

	public void setCoolDown(float v) {
		m_left_cooldown = v;
	}

	// Use this for initialization
	void Start () {
		
	}

	void OnEnable() {
		m_left_cooldown = m_TimeLeft;
		m_impulse = false;
		is_enable_rot = true;
	}

	void Update () {
		m_left_cooldown -= Time.deltaTime;
	}

	/// <summary>
	/// Static, so every instance shares the count. The test is equality, so the achievement fires
	/// only on the fifth good catch overall.
	/// </summary>
	static float m_static_achvemen_cath_5_roll = 0;

	void OnCollisionEnter2D(Collision2D other) {
		is_enable_rot = false;
		
	}

	void FixedUpdate () {
		if(!m_impulse) {
			// Fires once per enable because OnEnable clears m_impulse. The direction is not
			// normalized, so m_speed 1 gives a push of about 1.41 diagonally upward.
			m_rb2d.AddForce(m_vec_direction*m_speed, ForceMode2D.Impulse);
			m_impulse = true;
		}
		if(is_enable_rot) {
			m_rb2d.angularVelocity = m_curr_rot;
		}
		if(m_left_cooldown <= 0) {
			// Detaches first, so the pooled object does not stay parented under another object.
			transform.parent = null;
			SimplePool.Despawn(this.gameObject);
			if(m_puff != null) {
				SimplePool.Spawn(m_puff, transform.position, transform.rotation);
			}
		}
	}

	static float m_static_achvemen_bad_5_roll = 0;

	public override void destroy_bullet() {
		transform.parent = null;
		if(m_type_money == Constants.TypeMoney.MONEY) {
			Messenger<int>.Broadcast("money", m_money);
			Messenger<Vector3, string>.Broadcast("TxG", transform.position, m_money.ToString() );
			m_static_achvemen_cath_5_roll += 1f;
			if(m_static_achvemen_cath_5_roll == 5f) {
				GPS_manager.Instance.getTheAchiv(GPS_manager.Instance.ACH_CATH_5_ROLL);
			}
		}

		if(m_type_money == Constants.TypeMoney.BAD_MONEY) {
			// BAD_MONEY subtracts the same amount and shows it as a negative red text.
			Messenger<int>.Broadcast("money", -m_money);
			Messenger<Vector3, string>.Broadcast("TxR", transform.position, (-m_money).ToString() );
			m_static_achvemen_bad_5_roll += 1f;
			if(m_static_achvemen_bad_5_roll == 5f) {
				GPS_manager.Instance.getTheAchiv(GPS_manager.Instance.ACH_CATH_5_BAD_ROLL);
			}
		}

		if(m_type_money == Constants.TypeMoney.CAT) {
			Messenger<int>.Broadcast("CAT_ADD", m_money);
		}

		if(m_type_money == Constants.TypeMoney.FROG) {
			Messenger<int>.Broadcast("FROG_ADD", m_money);
		}

		if(m_type_money == Constants.TypeMoney.CROW) {
			Messenger<int>.Broadcast("CROW_ADD", m_money);
		}
		
		// The puff uses the item's position and rotation, which are read right after the despawn
		// call.
		SimplePool.Despawn(this.gameObject);
		if(m_puff != null) {
			SimplePool.Spawn(m_puff, transform.position, transform.rotation);
		}
	}

	protected override void set_direction(Constants.Direction v) {
		// RIGHT mirrors the x scale, launches toward (1, 1) and spins negatively. Every other
		// direction keeps the original scale, launches toward (-1, 1) and spins positively.
		if(v == Constants.Direction.RIGHT) {
			transform.localScale = new Vector3(-m_local_scale.x, m_local_scale.y, m_local_scale.z);
			m_vec_direction = new Vector3(1f,1f, 0f);
			m_curr_rot = -m_speed_rot;
		} else {
			transform.localScale = new Vector3(m_local_scale.x, m_local_scale.y, m_local_scale.z);
			m_vec_direction = new Vector3(-1f,1f, 0f);
			m_curr_rot = m_speed_rot;
		}
	}

	public override void destroy_bullet_2() {
		SimplePool.Despawn(this.gameObject);
	}
}

/*
 * Drives the player's kicks, hits and death. Update turns the LBt and RBt buttons into a kick on
 * one side. check_bullet looks for the best bullet in a box on that side and picks an up, straight
 * or down kick from its height; if there is none, a random kick of that side plays. Every kick
 * sets the Animator "kick" integer and may play a sound. A bullet touching the player spawns blood
 * and then uses up a netskue charge or kills the player. Messenger events restart the game, kill
 * the player and set the charge count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class Player : MonoBehaviour {

	public enum ControlKick {
		ONLY_LEFT_KICK,
		ONLY_RIGHT_KICK,
		ALL_KICK
	}

	/// <summary>
	/// Filled in Awake from the Blocks children by side. These lists are read only by the list
	/// overload of check_bullet.
	/// </summary>
	private List<BlockScript> m_left_blocks = new List<BlockScript>();
	private List<BlockScript> m_right_blocks = new List<BlockScript>();
	private bool m_is_death = false;
	private Animator m_animator_body;
	private ControlKick m_control_mode = ControlKick.ALL_KICK;
	private bool m_is_disable_control = false;
	private bool m_is_disable_netskue = false;
	/// <summary>
	/// Stays false until the first StartNewGame. Later calls also set "kick" to 10.
	/// </summary>
	private bool m_is_get_up = false;
	private string[] m_sound_kicks = new string[]{"kick_1", "kick_2", "kick_3"};
	/// <summary>
	/// Number of bullet hits absorbed before death. It starts at 1 and buy_cat_netskue replaces it.
	/// </summary>
	private int m_netskue_cat = 1;
	/// <summary>
	/// Size of the box on each side that check_bullet(bool) searches, and that OnDrawGizmos draws.
	/// </summary>
	private Vector2 m_size_check_bullet = new Vector2(4f, 3f);
	private GameObject m_particle_blod;
	private bool m_is_sound = true;

	#region Public API
	public ControlKick ControlMode { 
		set {
			m_control_mode = value;
		}
		get {
			return m_control_mode;
		}
	}

	public bool DisableControl { 
		set {
			m_is_disable_control = value;
		}
		get {
			return m_is_disable_control;
		}
	}

	public bool DisableNetskue { 
		set {
			m_is_disable_netskue = value;
		}
		get {
			return m_is_disable_netskue;
		}
	}

	/// <summary>
	/// Sets the Animator's facing bool directly, just as AnimationPlayer's to_left and to_right do.
	/// </summary>
	public void look_to_left(bool value) {
		m_animator_body.SetBool("is_left", value);
	}

	#endregion

	void Awake() {
		GameObject particle_blod = Resources.Load<GameObject>("Prefabs/ParticleBlod");
		// Resources.Load gives null when the prefab is missing, and then OnTriggerEnter2D skips
		// the blood spawn.
		if(particle_blod == null) {
			Debug.Log("particle blod not instance");
			m_particle_blod = null;
		} else {
			m_particle_blod = particle_blod;
		}
		// Expects a child "Animator" that holds a child "Blocks". Blocks typed NONE go into
		// neither list.
		var blocks = transform.Find("Animator").Find("Blocks").GetComponentsInChildren<BlockScript>();
		foreach(var block in blocks) {
			switch(block.m_type) {
				case BlockScript.TYPE.LEFT_UP:
				case BlockScript.TYPE.LEFT:
				case BlockScript.TYPE.LEFT_DOWN:
				m_left_blocks.Add(block);
				break;

				case BlockScript.TYPE.RIGHT_UP:
				case BlockScript.TYPE.RIGTH:
				case BlockScript.TYPE.RIGHT_DOWN:
				m_right_blocks.Add(block);
				break;
			}
		}
		m_animator_body = transform.Find("Animator").GetComponent<Animator>();
		// Sound stays on when the key is absent. Only a stored value of 0 or below turns it off.
		if(SaveLoadManager.HasKey(SaveLoadManager.Type.SOUND_ON)) {
			if(SaveLoadManager.GetInt(SaveLoadManager.Type.SOUND_ON) <= 0) {
				m_is_sound = false;
			}
		}
	}

	void OnEnable() {
		Messenger.AddListener("StartNewGame", StartNewGame);
		Messenger.AddListener("life",Life);
		Messenger<int>.AddListener("buy_cat_netskue",BuyCatNetskue);
		Messenger.AddListener("kill", kill);
	}

	void OnDisable() {
		Messenger.RemoveListener("StartNewGame", StartNewGame);
		Messenger.RemoveListener("life",Life);
		Messenger<int>.RemoveListener("buy_cat_netskue",BuyCatNetskue);
		Messenger.RemoveListener("kill", kill);
	}

	void StartNewGame() {
		m_is_death = false;
		Messenger<bool>.Broadcast("is_death_player", false);
		m_animator_body.SetBool("is_death", false);
		// On the first call this only raises the flag. Every later call also sets "kick" to 10.
		if(m_is_get_up) {
			m_animator_body.SetInteger("kick", 10);
		}

		if(!m_is_get_up) {
			m_is_get_up = true;
		}
	}

	void Life() {
		StartNewGame();
	}

	void BuyCatNetskue(int count) {
		m_netskue_cat = count;
	}

	void OnTriggerEnter2D(Collider2D other) {
		if(m_is_death) {
			return;
		}
		// bullet is null for colliders without AbstractBulletScript, and those skip both blocks
		// below. Bullets with IsUse set cause no blood and no damage.
		AbstractBulletScript bullet = other.gameObject.GetComponent<AbstractBulletScript>();
		if(bullet != null) {
			if(bullet.IsUse) {
				return;
			}
			if(m_particle_blod != null) {
				float offset_y = Random.Range(-0.2f, 0.2f);
				var pos = new Vector3(transform.position.x, transform.position.y + offset_y, transform.position.z);
				float angle = -90f;
				// The vector points from the bullet to the player. A bullet at x -1 with the
				// player at 0 gives vec.x 1, so the angle is 90; a bullet on the right gives -90.
				var vec = (transform.position - other.transform.position).normalized;
				if(vec.x > 0) {
					angle = 90f;
				}
				SimplePool.Spawn(m_particle_blod, pos, Quaternion.Euler(-45f, angle, 0));
			}

		}

		if(bullet != null) {
			Messenger.Broadcast("RedBlink");
			// With the default count of 1, the first hit drops it to 0 and the player survives;
			// the next hit kills. Setting DisableNetskue skips this protection even while charges
			// remain.
			if(m_netskue_cat > 0 && !m_is_disable_netskue) {
				Debug.Log("m_netskue_cat= " + m_netskue_cat.ToString());
				m_netskue_cat--;
				Messenger.Broadcast("NetskueCatLose");
				bullet.destroy_bullet_2();
				return;
			}
			m_animator_body.SetBool("is_death", true);
			bullet.destroy_bullet_2();
			m_is_death = true;
			Messenger<bool>.Broadcast("is_death_player", true);
		}
	}

	/// <summary>
	/// Same death state as a fatal hit, but with no blood and no bullet removal.
	/// </summary>
	void kill() {
		m_animator_body.SetBool("is_death", true);
		m_is_death = true;
		Messenger<bool>.Broadcast("is_death_player", true);
	}

	/// <summary>
	/// ONLY_LEFT_KICK and ONLY_RIGHT_KICK map both buttons to one side and return. In ALL_KICK each
	/// button kicks its own side, and both can fire in one frame.
	/// </summary>
	void Update() {
		if(m_is_death) {
			return;
		}
		if(m_is_disable_control) {
			return;
		}
		switch(m_control_mode) {
			case ControlKick.ONLY_LEFT_KICK:
			if (CrossPlatformInputManager.GetButtonDown("LBt") || CrossPlatformInputManager.GetButtonDown("RBt"))
			{
				if(!check_bullet(true)) {
					// The integer Random.Range excludes its upper bound, so this gives 1 to 3, the
					// LEFT_UP to LEFT_DOWN values. The right range 4 to 7 gives 4 to 6.
					set_animation_kick( Random.Range(1, 4) );
				}
			}
			return;

			case ControlKick.ONLY_RIGHT_KICK:
			if (CrossPlatformInputManager.GetButtonDown("LBt") || CrossPlatformInputManager.GetButtonDown("RBt"))
			{
				if(!check_bullet(false)) {
					set_animation_kick( Random.Range(4, 7) );
				}
			}
			return;
		}

		if (CrossPlatformInputManager.GetButtonDown("LBt"))
		{
			if(!check_bullet(true)) {
				set_animation_kick( Random.Range(1, 4) );
			}
		}


		if (CrossPlatformInputManager.GetButtonDown("RBt"))
		{
			if(!check_bullet(false)) {
				set_animation_kick( Random.Range(4, 7) );
			}
		}
	}

	/// <summary>
	/// Walks the blocks from last to first. The first block that overlaps anything on these layers
	/// decides the result: a bullet plays that block's kick and returns true, and any other
	/// collider returns false without checking the remaining blocks.
	/// </summary>
	bool check_bullet(List<BlockScript> list_block) {
		int layer_mask = 0;
		layer_mask |= 1 << LayerMask.NameToLayer("Enemy");
		layer_mask |= 1 << LayerMask.NameToLayer("Money");
		layer_mask |= 1 << LayerMask.NameToLayer("Animals");
		layer_mask |= 1 << LayerMask.NameToLayer("Fruit");
		for(int i = list_block.Count-1; i >= 0;i--) {
			BlockScript block = list_block[i];
			Collider2D col = Physics2D.OverlapBox(block.transform.position, block.m_size, 0f, 
				layer_mask);
			if(col != null) {
				AbstractBulletScript b = col.gameObject.GetComponent<AbstractBulletScript>();
				if(b) {
					set_animation_kick( (int)block.m_type );
				} else {
					return false;
				}
				return true;
			}
		}
		return false;
	}

	bool check_bullet(bool is_left_kick) {
		int layer_mask = 0;
		layer_mask |= 1 << LayerMask.NameToLayer("Enemy");
		layer_mask |= 1 << LayerMask.NameToLayer("Money");
		layer_mask |= 1 << LayerMask.NameToLayer("Animals");
		layer_mask |= 1 << LayerMask.NameToLayer("Fruit");
		Vector3 center = new Vector3(0f,0f,0f);
		if(is_left_kick) {
			// (-1, 0.15) * 2.5 puts the box centre at (-2.5, 0.375) from the player. With the 4 by
			// 3 size it covers x -4.5 to -0.5 and y -1.125 to 1.875, mirrored for the right side.
			center = transform.position + new Vector3(-1f, 0.15f) * 2.5f;
		} else {
			center = transform.position + new Vector3(1f, 0.15f) * 2.5f;
		}
		Vector2 size = m_size_check_bullet;
		Collider2D[] col = Physics2D.OverlapBoxAll(center, size, 0f, 
			layer_mask);

		// Picks the bullet nearest the player, but once a MASK appears, only masks count and the
		// minimum distance resets. A fruit at 1.0 followed by a mask at 2.0 therefore yields the
		// mask.
		float distance_min = 999f;
		bool has_mask = false;
		Collider2D res_col = null;
		if(col.Length > 0) {
			
			for(int i = 0; i < col.Length; i++) {
				AbstractBulletScript b = col[i].gameObject.GetComponent<AbstractBulletScript>();
				if(b)
				 {
					 if(has_mask) {
						 if(b.TypeBullet != Constants.TypeBullet.MASK) {
							 continue;
						 }
					 } else {
						if(b.TypeBullet == Constants.TypeBullet.MASK) {
						 		has_mask = true;
						 		distance_min = 999f;
						 	}
					 }
					 float dist = Vector3.Distance(b.transform.position, transform.position);
					 if(dist < distance_min) {
						 distance_min = dist;
						 res_col = col[i];
					 }
				 }
			}
		}

		if(res_col != null) {
			AbstractBulletScript b = res_col.gameObject.GetComponent<AbstractBulletScript>();
			BlockScript.TYPE res_type = BlockScript.TYPE.NONE;
			// Within 0.33 of the player's y gives a straight kick, lower gives
			// down, higher gives up. For example, player at y 0 and bullet at 0.4 gives UP.
			float bullet_y = b.get_position().y;
			float player_y = transform.position.y;

		
			// At exactly player_y - 0.33 the kick is straight, and at exactly player_y + 0.33 it
			// is up.
			if(bullet_y < (player_y - 0.33f) ) {
				if(is_left_kick) {
					res_type = BlockScript.TYPE.LEFT_DOWN;
				} else {
					res_type = BlockScript.TYPE.RIGHT_DOWN;
				}
			} else if(bullet_y < (player_y + 0.33f) ) {
				if(is_left_kick) {
					res_type = BlockScript.TYPE.LEFT;
				} else {
					res_type = BlockScript.TYPE.RIGTH;
				}
			} else {
				if(is_left_kick) {
					res_type = BlockScript.TYPE.LEFT_UP;
				} else {
					res_type = BlockScript.TYPE.RIGHT_UP;
				}
			}
			// The enum value becomes the kick integer; for example, RIGHT_DOWN gives 6.
			set_animation_kick( (int)res_type );
			return true;
		}
		return false;
	}

	void set_animation_kick(int value) {
		m_animator_body.SetInteger("kick", value);
		if(m_is_sound) {
			// Picks one of the three kick sound names at random, index 0 to 2.
			SoundManager.Instance.PlaySound( m_sound_kicks[ Random.Range(0, m_sound_kicks.Length) ],1f );
		}
	}

	void OnDrawGizmos() {
		Color c = Color.cyan;
		c.a = 0.5f;
		Gizmos.color = c;
		// Draws the same two boxes that check_bullet(bool) searches.
		Gizmos.DrawCube(transform.position + (new Vector3(-1f, 0.15f)*2.5f), m_size_check_bullet);
		Gizmos.DrawCube(transform.position + (new Vector3(1f, 0.15f)*2.5f), m_size_check_bullet);
 	}
}

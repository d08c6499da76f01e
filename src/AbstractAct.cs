/*
 * Runs an act scene. Awake finds the proverb image, the player, the stick control, the camera and
 * the advert message. Start shows the proverb, locks the player, starts music and applies the
 * saved mute. While enabled, it listens for StartNewGame, is_death_player and AllBulletDestroy. A
 * death hides the stick, may count down to an advert, then broadcasts ShowButtonPanel. Update
 * passes LBt or RBt presses to onClickNextframe unless DisableControl has set its 1.5 s lock.
 * InitOnAwake, InitOnEnable and InitOnDisable run before the base work; InitOnStart runs after the
 * music starts but before the mute check.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.SceneManagement;

public abstract class AbstractAct : MonoBehaviour {

	protected Vector3 m_start_position_camera = new Vector3(0f, 0f, 0f);
	/// <summary>
	/// Set in Awake to the camera's start position with x replaced by -2000.
	/// </summary>
	protected Vector3 m_hide_position_camera = new Vector3(0f, 0f, 0f);
	/// <summary>
	/// Reset to 0 in Start; only subclasses change it.
	/// </summary>
	protected int m_curr_number_frame;
	protected Proverb m_proverb;
	protected Player m_player;
	protected GameObject m_control;
	/// <summary>
	/// Only the DisableControl coroutine below sets and clears this; while it is true, Update
	/// ignores LBt and RBt.
	/// </summary>
	protected bool m_is_disable_control = false;
	protected Camera m_camera;
	private Text m_text_advertising_message;
	private FrameText m_frame_advertising;
	/// <summary>
	/// Base advert text read in Start, so each countdown step rewrites from it (base + " 3", base +
	/// " 2") instead of appending to the previous digit.
	/// </summary>
	private string m_advertising;
	private string m_name_scene;

	abstract protected void InitOnAwake();
	abstract protected void InitOnStart();
	abstract protected void InitOnEnable();
	abstract protected void InitOnDisable();
	abstract protected void StartNewGame();
	abstract protected void AllBulletDestroy();
	abstract public void onClickNextframe();

	private void Awake()
	{
		// Runs before the lookups below, so subclass Awake code cannot use these fields yet.
		InitOnAwake ();

		m_proverb = transform.Find ("Canvas/PanelFrames/ImageProverb").GetComponent<Proverb> ();
		// Found by object name anywhere in the scene, not as a child of this object.
		m_player = GameObject.Find ("PlayerSamurai").GetComponent<Player> ();
		m_control = transform.Find ("MobileSingleStickControl").gameObject;
		m_camera = Camera.main;
		m_start_position_camera = m_camera.transform.position;
		m_hide_position_camera = m_start_position_camera;
		m_hide_position_camera.x = -2000f;
		m_text_advertising_message = transform.Find ("Canvas/AdvertisingMessage").GetComponent<Text> ();
		m_frame_advertising = m_text_advertising_message.transform.GetComponent<FrameText> ();
		m_name_scene = SceneManager.GetActiveScene().name;
	}

	private void Start()
	{
		m_advertising = m_text_advertising_message.text;
		m_curr_number_frame = 0;
		m_proverb.Show ();

		// Both player flags are set true here, and nothing in this class clears them.
		m_player.DisableControl = true;
		m_player.DisableNetskue = true;
		Singleton<SoundManager>.Instance.PlayMusic ("20110723yuusuzumi", true);
		InitOnStart ();

		// Volume is first set to 1, then muted only if a MUSIC_ON value exists and is 0 or less; a
		// missing key leaves the music on.
		Singleton<SoundManager>.Instance.MusicVolume (1f);
		if (SaveLoadManager.HasKey (SaveLoadManager.Type.MUSIC_ON)) {
			if (SaveLoadManager.GetInt (SaveLoadManager.Type.MUSIC_ON) <= 0) {
				Singleton<SoundManager>.Instance.MusicVolume (0f);
			}
		}
	}

	private void OnEnable()
	{
		InitOnEnable ();
		Messenger.AddListener("StartNewGame", StartNewGame);
		Messenger<bool>.AddListener("is_death_player", is_death_player);
		Messenger.AddListener("AllBulletDestroy", AllBulletDestroy);
	}

	private void OnDisable()
	{
		InitOnDisable ();
		Messenger.RemoveListener("StartNewGame", StartNewGame);
		Messenger<bool>.RemoveListener("is_death_player", is_death_player);
		Messenger.RemoveListener("AllBulletDestroy", AllBulletDestroy);
		// Puts the volume back to 1 on disable, whatever the saved setting.
		Singleton<SoundManager>.Instance.MusicVolume (1f);
	}

	private void is_death_player(bool value)
	{
		if (value)
		{
			// The event name is the death name followed by the scene name, so deaths are counted
			// per scene.
			Singleton<unity_analytics>.Instance.CustomEvent(unity_analytics.EventName.Death + m_name_scene);
			StartCoroutine("CoroutineDeathPlayer");
		}
		else
		{
			// A false message re-enables the stick that CoroutineDeathPlayer hid.
			m_control.SetActive(true);
		}
	}

	private IEnumerator CoroutineDeathPlayer()
	{
		m_control.SetActive(false);
		yield return new WaitForSeconds(1f);

		// The countdown runs only when an interstitial or skippable video is available. It shows
		// 3, 2, 1 over 3.5 s (1.5 + 1 + 1), hides the frame before the last second, then shows the
		// ad.
		if (Singleton<Appodeal_manager>.Instance.CheckInterstitialOrSkippableVideo())
		{
			m_text_advertising_message.text = m_advertising + " 3";
			m_frame_advertising.Show();
			yield return new WaitForSeconds(1.5f);
			m_text_advertising_message.text = m_advertising + " 2";
			yield return new WaitForSeconds(1f);
			m_text_advertising_message.text = m_advertising + " 1";
			m_frame_advertising.Hide();
			yield return new WaitForSeconds(1f);

			Singleton<Appodeal_manager>.Instance.tryShowInterstitialOrSkippableVideo();
		}

		// Sent whether or not an ad ran; ButtonPanel fades its buttons in when it receives it.
		Messenger.Broadcast("ShowButtonPanel");
	}

	private void Update()
	{
		if (m_is_disable_control)
		{
			return;
		}

		// GetButtonDown is true only on the press frame, so holding a button advances one frame
		// only.
		if (CrossPlatformInputManager.GetButtonDown("LBt") || CrossPlatformInputManager.GetButtonDown("RBt"))
		{
			onClickNextframe();
		}
	}

	/// <summary>
	/// Subclasses start this to block frame advance for 1.5 s after a click.
	/// </summary>
	protected IEnumerator DisableControl()
	{
		m_is_disable_control = true;
		yield return new WaitForSeconds(1.5f);
		m_is_disable_control = false;
	}
}

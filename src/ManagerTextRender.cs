/*
 * Shows floating text, token and fruit popups in response to messages, spawning each from object
 * pools. Awake loads three prefabs from Resources and preloads pools, passing the canvas object.
 * OnEnable and OnDisable register and remove the six message listeners in matching pairs. Each
 * handler spawns a pooled object at the given position and sets it up; the four text handlers
 * differ only in colour, and they jitter the x position.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManagerTextRender : MonoBehaviour {
	
	public Canvas m_canvas;
	private Text m_text;
	private GameObject m_token;
	private GameObject m_roll_fruit;

	
	/// <summary>
	/// Unity runs Awake before this, so the prefabs have already been looked up when messages start
	/// arriving; OnDisable must remove each listener with the same name and delegate type.
	/// </summary>
	void OnEnable(){
		Messenger<Vector3, string>.AddListener("TxN", add_normal_text);
		Messenger<Vector3, string>.AddListener("TxR", add_red_text);
		Messenger<Vector3, string>.AddListener("TxG", add_green_text);
		Messenger<Vector3, string>.AddListener("TxGL", add_gold_text);
		Messenger<Vector3, int, string>.AddListener("TokenShow", add_token_show);
		Messenger<Vector3, string>.AddListener("RollFruitShow", add_rollfruit_show);

	}

	void OnDisable(){
		Messenger<Vector3, string>.RemoveListener("TxN", add_normal_text);
		Messenger<Vector3, string>.RemoveListener("TxR", add_red_text);
		Messenger<Vector3, string>.RemoveListener("TxG", add_green_text);
		Messenger<Vector3, string>.RemoveListener("TxGL", add_gold_text);
		Messenger<Vector3, int, string>.RemoveListener("TokenShow", add_token_show);
		Messenger<Vector3, string>.RemoveListener("RollFruitShow", add_rollfruit_show);

	}

	// Use this for initialization
	void Awake () {
		
		// load prefab
		GameObject t_obj = Resources.Load<GameObject>("Prefabs/Common/TextNormal");
		// If the text prefab is missing, the token and fruit prefabs are not loaded or preloaded
		// either; each later failure likewise skips the loads after it.
		if (t_obj == null) {
			return;
		}
		// m_text keeps the prefab's Text component, and spawning uses its GameObject.
		m_text = t_obj.GetComponent<Text>();
		SimplePool.Preload(m_canvas.gameObject, m_text.gameObject, 15);

		m_token = Resources.Load<GameObject>("Prefabs/Common/BathTokenView");
		if (m_token == null) {
			Debug.Log("Error: m_token == null");
			return;
		}
		SimplePool.Preload(m_canvas.gameObject, m_token, 5);

		m_roll_fruit = Resources.Load<GameObject>("Prefabs/Common/RollFruitView");
		if (m_roll_fruit == null) {
			Debug.Log("Error: m_roll_fruit == null");
			return;
		}
		SimplePool.Preload(m_canvas.gameObject, m_roll_fruit, 5);
	}
	
	void Start () {
	
	}

	public void add_normal_text(Vector3 pos, string text){
		set_pos_x(ref pos);
		// Spawned with this object's rotation; the string and colour are set after spawning, so a
		// reused instance shows the new values.
		GameObject t_obj = SimplePool.Spawn(m_text.gameObject, pos, this.transform.rotation);
		Text t_text = t_obj.transform.GetComponent<Text>();
		t_text.text = text;
		t_text.color = Color.white;
	}
	public void add_red_text(Vector3 pos, string text){
		set_pos_x(ref pos);
		GameObject t_obj = SimplePool.Spawn(m_text.gameObject, pos, this.transform.rotation);
		Text t_text = t_obj.transform.GetComponent<Text>();
		t_text.text = text;
		t_text.color = Color.red;
	}
	public void add_green_text(Vector3 pos, string text){
		set_pos_x(ref pos);
		GameObject t_obj = SimplePool.Spawn(m_text.gameObject, pos, this.transform.rotation);
		Text t_text = t_obj.transform.GetComponent<Text>();
		t_text.text = text;
		t_text.color = new Color(0.2666667f,0.5803922f,0.2901961f);
	}

	public void add_gold_text(Vector3 pos, string text){
		set_pos_x(ref pos);
		GameObject t_obj = SimplePool.Spawn(m_text.gameObject, pos, this.transform.rotation);
		Text t_text = t_obj.transform.GetComponent<Text>();
		t_text.text = text;
		t_text.color = new Color( 1 , 0.95f , 0f);
	}

	public void add_token_show(Vector3 pos, int number_token, string text){
		// Token and fruit popups keep the given position without jitter and pass the text to the
		// prefab's own init.
		GameObject t_obj = SimplePool.Spawn(m_token, pos, this.transform.rotation);
		HideBathTokenView t_token = t_obj.transform.GetComponent<HideBathTokenView>();
		t_token.init(number_token,text);
	}

	public void add_rollfruit_show(Vector3 pos, string text){
		GameObject t_obj = SimplePool.Spawn(m_roll_fruit, pos, this.transform.rotation);
		RollFruitHide t_roll_fruit = t_obj.transform.GetComponent<RollFruitHide>();
		t_roll_fruit.init(text);
	}

	/// <summary>
	/// Random.Range with ints excludes the max, so it picks -3..2, giving offsets of -0.6 to 0.4.
	/// </summary>
	private void set_pos_x(ref Vector3 pos){
		pos.x += Random.Range(-3,3)/5.0f;
	}
}

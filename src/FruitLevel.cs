/*
 * Keeps per-scene records for this mode: the best score and the death count. They are stored under
 * keys made of the enum name plus the active scene name. Awake loads them. While enabled, the
 * script tracks the running score from "SCORE" messages and relays "BOOM" as "kill". It saves on
 * every "is_death_player" message and on disable.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FruitLevel : MonoBehaviour {

    private int m_curr_score;

    private int m_max_score;

    private int m_max_death;

    protected Player m_player;

    private string scene_name;

    private void load() {
        if (SaveLoadManager.HasKey (SaveLoadManager.Type.MAX_SCORE.ToString () + scene_name)) {
			m_max_score = SaveLoadManager.GetInt (SaveLoadManager.Type.MAX_SCORE.ToString () + scene_name);
        }
		if (SaveLoadManager.HasKey (SaveLoadManager.Type.MAX_DEATH.ToString () + scene_name)) {
			m_max_death = SaveLoadManager.GetInt (SaveLoadManager.Type.MAX_DEATH.ToString () + scene_name);
		}
    }

    private void save () {
        SaveLoadManager.SetInt(SaveLoadManager.Type.MAX_SCORE.ToString() + scene_name, m_max_score);
        SaveLoadManager.SetInt(SaveLoadManager.Type.MAX_DEATH.ToString() + scene_name, m_max_death);
        SaveLoadManager.save_all();
    }

	void Awake() {
        scene_name = SceneManager.GetActiveScene().name;
        Debug.Log("scene name = " + scene_name);
        load();
        // Find returns only active objects, so an active "PlayerSamurai" with a Player component
        // must exist when this Awake runs.
        m_player = GameObject.Find ("PlayerSamurai").GetComponent<Player> ();
	}

	void Start() {
		m_player.DisableNetskue = true;
	}

    void OnEnable() {
        Messenger<int>.AddListener("SCORE", addScore);
        Messenger.AddListener("StartNewGame", StartNewGame);
        Messenger<bool>.AddListener("is_death_player", PlayerIsDeath);
        Messenger.AddListener("BOOM", bomb_is_boom);
    }

    void OnDisable() {
        Messenger<int>.RemoveListener("SCORE", addScore);
        Messenger.RemoveListener("StartNewGame", StartNewGame);
        Messenger<bool>.RemoveListener("is_death_player", PlayerIsDeath);
        Messenger.RemoveListener("BOOM", bomb_is_boom);

        save();
    }

    void StartNewGame() {
        m_curr_score = 0;
    }

    void PlayerIsDeath(bool value) {

        if (value) {
            m_max_death++;

            Singleton<unity_analytics>.Instance.CustomEvent(unity_analytics.EventName.DeatFruit);
        }
        // This saves even when value is false, so every death message writes the records.
        save();
    }

    void addScore(int value) {
        m_curr_score += value;
        // Example: a score of 2 followed by SCORE -5 gives 0, not -3. The best score only ever
        // rises.
        if (m_curr_score < 0) {
            m_curr_score = 0;
        }

        if (m_max_score < m_curr_score) {
            m_max_score = m_curr_score;
        }
    }

    void bomb_is_boom() {                 
        Messenger.Broadcast("kill");
    }
}

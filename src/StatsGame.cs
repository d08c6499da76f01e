/*
 * Tracks the current run's score and level, plus lasting records for each scene: best score, best
 * level, deaths, destroyed weapons and money. Each record is stored under the SaveLoadManager type
 * name followed by the active scene's name. Awake reads the scene name and loads any saved values.
 * Messages drive it from then on: SCORE adds points, Level sets the level, is_death_player counts
 * deaths and saves, BulletDestroy counts, and StartNewGame resets the run. Saving also happens on
 * disable. In a listed level scene, each save sends the best score to GPS_manager with that
 * scene's leaderboard id.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Assertions;

public class StatsGame : MonoBehaviour {

	private int m_curr_score = 0;
	private int m_max_score = 0;
	private int m_curr_level = 1;
	/// <summary>
	/// Starts at 0 while the current level starts at 1, so it stays 0 until a Level message
	/// arrives.
	/// </summary>
	private int m_max_level = 0;
	private int m_max_death = 0;
	private int m_max_destroy_weapons = 0;
	private int m_money = 0;
	private bool m_is_new_record = false;
	/// <summary>
	/// Set in Awake; every save key depends on it, so load and save are only meaningful after
	/// Awake.
	/// </summary>
	private string scene_name = null;

	public int SCORE { get { return m_curr_score; } }
	public int LEVEL { get { return m_curr_level; } }
	public int MAX_SCORE { get { return m_max_score; } }
	public int MAX_LEVEL { get { return m_max_level; } }
	public int MAX_DEATH { get { return m_max_death; } }
	public int MAX_DESTROY_WEAPONS { get { return m_max_destroy_weapons; } }
	public bool IS_NEW_RECORD { get { return m_is_new_record; } }

	private void load ()
	{		
		// Each value is read only if its key exists; otherwise the field keeps its initial 0.
		if (SaveLoadManager.HasKey(SaveLoadManager.Type.MAX_SCORE.ToString() + scene_name))
		{
			m_max_score = SaveLoadManager.GetInt(SaveLoadManager.Type.MAX_SCORE.ToString() + scene_name);
		}
		if (SaveLoadManager.HasKey(SaveLoadManager.Type.MAX_LEVEL.ToString() + scene_name))
		{
			m_max_level = SaveLoadManager.GetInt(SaveLoadManager.Type.MAX_LEVEL.ToString() + scene_name);
		}
		if (SaveLoadManager.HasKey(SaveLoadManager.Type.MAX_DEATH.ToString() + scene_name))
		{
			m_max_death = SaveLoadManager.GetInt(SaveLoadManager.Type.MAX_DEATH.ToString() + scene_name);
		}
		if (SaveLoadManager.HasKey(SaveLoadManager.Type.MONEY.ToString() + scene_name))
		{
			m_money = SaveLoadManager.GetInt(SaveLoadManager.Type.MONEY.ToString() + scene_name);
		}
		if (SaveLoadManager.HasKey(SaveLoadManager.Type.MAX_DESTROY_WEAPONS.ToString() + scene_name))
		{
			m_max_destroy_weapons = SaveLoadManager.GetInt(SaveLoadManager.Type.MAX_DESTROY_WEAPONS.ToString() + scene_name);
		}
	}

	private void save()
	{
		// Writes all five values unconditionally under the same keys load reads, then calls
		// save_all.
		SaveLoadManager.SetInt(SaveLoadManager.Type.MAX_SCORE.ToString() + scene_name, m_max_score);
		SaveLoadManager.SetInt(SaveLoadManager.Type.MAX_LEVEL.ToString() + scene_name, m_max_level);
		SaveLoadManager.SetInt(SaveLoadManager.Type.MAX_DEATH.ToString() + scene_name, m_max_death);
		SaveLoadManager.SetInt(SaveLoadManager.Type.MONEY.ToString() + scene_name, m_money);
		SaveLoadManager.SetInt(SaveLoadManager.Type.MAX_DESTROY_WEAPONS.ToString() + scene_name, m_max_destroy_weapons);

		SaveLoadManager.save_all ();

		// Scene names are matched exactly; any other scene submits no leaderboard score.
		if (scene_name == "level_5")
		{
			Singleton<GPS_manager>.Instance.SetScore(m_max_score, "LEADERBOARD_ID_EVIL_FOREST");
		}
		if (scene_name == "level_1")
		{
			Singleton<GPS_manager>.Instance.SetScore(m_max_score, "LEADERBOARD_ID_SAMURAI_START");
		}
		if (scene_name == "level_2")
		{
			Singleton<GPS_manager>.Instance.SetScore(m_max_score, "LEADERBOARD_ID_DEAD_CITY");
		}
		if (scene_name == "level_3")
		{
			Singleton<GPS_manager>.Instance.SetScore(m_max_score, "LEADERBOARD_ID_VILLAGE_OF_HORSE_RIDERS");
		}
		if (scene_name == "level_4")
		{	
			Singleton<GPS_manager>.Instance.SetScore(m_max_score, "LEADERBOARD_ID_FOREST");
		}
		if (scene_name == "Fruit_level_1")
		{	
			Singleton<GPS_manager>.Instance.SetScore(m_max_score, "LEADERBOARD_ID_FRUIT");
		}
	}

	private void Awake()
	{
		scene_name = SceneManager.GetActiveScene().name;
		Debug.Log("scene name = " + scene_name);
		load();
	}

	private void OnEnable()
	{
		Messenger<int>.AddListener("SCORE", addScore);
		Messenger.AddListener("StartNewGame", StartNewGame);
		Messenger <int>.AddListener("Level", addLevel);
		Messenger<bool>.AddListener("is_death_player", PlayerIsDeath);
		Messenger.AddListener("BulletDestroy", BulletDestroy);
	}

	private void OnDisable()
	{
		Messenger<int>.RemoveListener("SCORE", addScore);
		Messenger.RemoveListener("StartNewGame", StartNewGame);
		Messenger<int>.RemoveListener("Level", addLevel);
		Messenger<bool>.RemoveListener("is_death_player", PlayerIsDeath);
		Messenger.RemoveListener("BulletDestroy", BulletDestroy);
		// Saving on disable also keeps changes made since the last death, such as destroyed
		// weapons.
		save();
	}

	private void StartNewGame()
	{
		// Only run values reset; the records and counters persist. The level returns to 1 without
		// a Level broadcast, so m_max_level is unchanged.
		m_curr_score = 0;
		m_curr_level = 1;
		m_is_new_record = false;
	}

	private void BulletDestroy()
	{
		// Never reset, so this is a running total for the scene rather than a per-run value.
		m_max_destroy_weapons++;
	}

	private void PlayerIsDeath(bool value)
	{
		if (value)
		{
			m_max_death++;
		}
		// Saves for both values, so a false message also writes the records.
		save();
	}

	private void addScore(int value)
	{
		m_curr_score += value;
		// Negative points can lower the score, but never below 0.
		if(m_curr_score < 0)
		{
			m_curr_score = 0;
		}
		// Strictly greater: matching the best score does not flag a new record.
		if(m_max_score < m_curr_score)
		{
			m_max_score = m_curr_score;
			m_is_new_record = true;
		}
		// The level is one more than the run's score divided by 10; a rise is announced as "Level".
		if(m_curr_score / 10 + 1 > m_curr_level)
		{
			// Integer division: at level 1, a score of 25 gives 25 / 10 + 1 = 3, so Level 3 is
			// broadcast. addLevel, listening on the same message, then sets m_curr_level, so the
			// next score does not resend it.
			Messenger<int>.Broadcast("Level", m_curr_score / 10 + 1);
		}
	}

	private void addLevel(int value)
	{
		m_curr_level = value;
		// The best level only rises; a lower Level value still sets the current level.
		if(m_max_level < value)
		{
			m_max_level = value;
		}
	}

}

/*
 * A static wrapper over PlayerPrefs. Enum keys are stored under the member's name through
 * ToString, so MONEY is saved under "MONEY" and not under 1, and renaming a member orphans its
 * saved value. The string overloads take any key. Set calls reach disk only when save_all calls
 * PlayerPrefs.Save.
 */
using System;
using UnityEngine;

public static class SaveLoadManager {

	/// <summary>
	/// The numbers never reach storage, because only the names are used as keys.
	/// </summary>
	public enum Type {
		MONEY = 1,
		MAX_SCORE = 2,
		MAX_LEVEL = 3,
		MAX_DEATH = 4,
		MAX_DESTROY_WEAPONS = 5,
		LEVEL_COMPLETE = 91,

		LEVEL_TRUE_ENDING_COMPLETE = 92,
		ENDLESS_LEVEL_1 = 101,
		ENDLESS_LEVEL_2 = 102,
		ENDLESS_LEVEL_3 = 103,
		ENDLESS_LEVEL_4 = 104,
		ENDLESS_LEVEL_5 = 105,

		SLOT_CAT = 106,
		SLOT_CROW = 107,
		SLOT_FROG = 108,

		MUSIC_ON = 109,
		SOUND_ON = 110,

		BATH_TOKEN = 111,
		HIDE_STORY_BUTTON = 112,
		NONE = 5000
	}

	public static void save_all() {

		PlayerPrefs.Save();

	}


	/// <summary>
	/// PlayerPrefs returns 0 for a missing key, so callers check HasKey first when 0 is meaningful.
	/// </summary>
	public static int GetInt(Type t) {
		return PlayerPrefs.GetInt(t.ToString());
	}

	public static float GetFloat(Type t) {
		return PlayerPrefs.GetFloat(t.ToString());
	}

	public static string GetString(Type t) {
		return PlayerPrefs.GetString(t.ToString());
	}

	public static void SetInt(Type t, int value) {
		PlayerPrefs.SetInt(t.ToString(), value);
	}

	public static void SetFloat(Type t, float value) {
		PlayerPrefs.SetFloat(t.ToString(), value);
	}

	public static void SetString(Type t, string value) {
		PlayerPrefs.SetString(t.ToString(), value);
	}

	public static bool HasKey(Type t) {
		return PlayerPrefs.HasKey(t.ToString());
	}


	// string

	public static int GetInt(string s) {
		// Free-form keys share the same store as the enum-name keys.
		return PlayerPrefs.GetInt(s);
	}

	public static float GetFloat(string s) {
		return PlayerPrefs.GetFloat(s);
	}

	public static string GetString(string s) {
		return PlayerPrefs.GetString(s);
	}

	public static void SetInt(string s, int value) {
		PlayerPrefs.SetInt(s, value);
	}

	public static void SetFloat(string s, float value) {
		PlayerPrefs.SetFloat(s, value);
	}

	public static void SetString(string s, string value) {
		PlayerPrefs.SetString(s, value);
	}

	public static bool HasKey(string s) {
		return PlayerPrefs.HasKey(s);
	}
}

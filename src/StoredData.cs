/*
 * The static fields start at the same defaults that init uses for a missing key, so values read
 * before init match a fresh install.
 */
using UnityEngine;

/// <summary>
/// Settings kept between starts in PlayerPrefs. sound and music: 1 is on.
/// </summary>
public static class StoredData {

	public static int sound = 1;
	public static int music = 1;
	public static int maxLevel = 1;
	public static int tutorial = 0;
	public static bool debug = false;

	public static void init(){
		sound = PlayerPrefs.GetInt("sound", 1);
		music = PlayerPrefs.GetInt("music", 1);
		maxLevel = PlayerPrefs.GetInt("maxLevel", 1);
		tutorial = PlayerPrefs.GetInt("tutorial", 0);
		// Only a stored 1 turns debug on; save writes it back as 1 or 0.
		debug = PlayerPrefs.GetInt("debug", 0) == 1;
	}

	public static void save(){
		PlayerPrefs.SetInt("sound", sound);
		PlayerPrefs.SetInt("music", music);
		PlayerPrefs.SetInt("maxLevel", maxLevel);
		PlayerPrefs.SetInt("tutorial", tutorial);
		PlayerPrefs.SetInt("debug", debug ? 1 : 0);
		PlayerPrefs.Save();
	}
}

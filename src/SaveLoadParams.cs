using UnityEngine;

/// <summary>
/// The player's saved settings, over PlayerPrefs.
/// </summary>
public static class SaveLoadParams
{
	public static int plPlane;
	public static int plDiff;
	public static int firstLevelStart;

	public const int DEFAULT_LIVES = 3;

	/// <summary>
	/// Reads the selected plane, the difficulty and the first-start flag; gives the default lives
	/// when none are saved.
	/// </summary>
	public static void LoadParams()
	{
		plPlane = PlayerPrefs.GetInt("playerPlane", 0);
		plDiff = PlayerPrefs.GetInt("difficulty", (int)LevelConroller.difficulty.NORMAL);
		firstLevelStart = PlayerPrefs.GetInt("firstLevelStart", 1);
		if (!PlayerPrefs.HasKey("playerLives"))
			SetDefaulLivesNumber();
	}

	public static int plMoney
	{
		get { return PlayerPrefs.GetInt("money", 0); }
		set { PlayerPrefs.SetInt("money", value); }
	}

	public static int realMoney
	{
		get { return PlayerPrefs.GetInt("realMoney", 0); }
		set { PlayerPrefs.SetInt("realMoney", value); }
	}

	public static float plMusicLevel
	{
		get { return PlayerPrefs.GetFloat("musicLevel", 1f); }
	}

	public static float GetMusicLevel()
	{
		return plMusicLevel;
	}

	public static float GetSoundLevel()
	{
		return PlayerPrefs.GetFloat("soundLevel", 1f);
	}

	public static void SetFirstLevelStart(int value)
	{
		firstLevelStart = value;
		PlayerPrefs.SetInt("firstLevelStart", value);
	}

	public static void SetDefaulLivesNumber()
	{
		PlayerPrefs.SetInt("playerLives", DEFAULT_LIVES);
	}
}

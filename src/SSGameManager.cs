/*
 * Keeps the player's progress in PlayerPrefs through one shared instance: coins, which levels are
 * unlocked, the best score per level and story progress. Every read goes back to prefs, so values
 * survive scene loads and restarts. An unlocked level is stored as 1 under levelUnlocked plus its
 * index, and a level with no saved flag reads as locked.
 */
using UnityEngine;

public class SSGameManager
{
	public static SSGameManager instance = new SSGameManager ();
	public int numberOfLevels = 5;

	public int coins {
		get { return PlayerPrefs.GetInt ("coins", 0); }
		set { PlayerPrefs.SetInt ("coins", value); }
	}

	public void InitialiseGameData ()
	{
		PlayerPrefs.SetInt ("levelUnlocked0", 1);
	}

	public bool getLevelUnlocked (int level)
	{
		return PlayerPrefs.GetInt ("levelUnlocked" + level, 0) == 1;
	}

	public void unlockLevel (int level, int cost)
	{
		coins -= cost;
		PlayerPrefs.SetInt ("levelUnlocked" + level, 1);
	}

	public int getLevelScore (int level)
	{
		return PlayerPrefs.GetInt ("levelScore" + level, 0);
	}

	public void setLevelScore (int level, int score)
	{
		PlayerPrefs.SetInt ("levelScore" + level, score);
	}

	/// <summary>
	/// Gives the highest unlocked index, not a count. With levels 0 and 1 unlocked it returns 1.
	/// With none unlocked it returns 0, the same as with only level 0.
	/// </summary>
	public int getMaxLevel ()
	{
		int maxLevel = 0;
		for (int i = 0; i < numberOfLevels; ++i) {
			if (getLevelUnlocked (i))
				maxLevel = i;
		}
		return maxLevel;
	}

	public int getStoryLevel ()
	{
		return PlayerPrefs.GetInt ("storyLevel", 0);
	}

	public void setStoryLevel (int level)
	{
		PlayerPrefs.SetInt ("storyLevel", level);
	}
}

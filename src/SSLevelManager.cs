/*
 * Records which level is wanted and queues its scene: loadLevel queues scene 2 for a chosen level,
 * and loadStoryLevel queues scene 4 at the saved story level. The fields carry that choice across
 * the scene load.
 */
using UnityEngine;

public class SSLevelManager
{
	public static SSLevelManager instance = new SSLevelManager ();
	public bool fromGameScreen;
	public int currentLevel;
	public bool isStoryLevel;
	public int actualStoryLevel;
	public int levelScore;

	public void loadLevel (int level)
	{
		currentLevel = level;
		isStoryLevel = false;
		Application.LoadLevel (2);
	}

	public void loadStoryLevel ()
	{
		actualStoryLevel = SSGameManager.instance.getStoryLevel ();
		isStoryLevel = true;
		Application.LoadLevel (4);
	}
}

/*
 * Keeps the music and sound switches in PlayerPrefs, where each is on unless saved as 0, and mutes
 * the registered music AudioSource to match. The mute state is applied when the source is set and
 * on every music toggle. Toggling sound only saves the flag.
 */
using UnityEngine;

public class SSSoundManager
{
	public static SSSoundManager instance = new SSSoundManager ();
	AudioSource musicSource;

	public void init ()
	{
		applyMusic ();
	}

	public bool isMusicOn ()
	{
		return PlayerPrefs.GetInt ("music", 1) == 1;
	}

	public bool isSoundOn ()
	{
		return PlayerPrefs.GetInt ("sound", 1) == 1;
	}

	public void toggleMusic ()
	{
		PlayerPrefs.SetInt ("music", isMusicOn () ? 0 : 1);
		applyMusic ();
	}

	public void toggleSound ()
	{
		PlayerPrefs.SetInt ("sound", isSoundOn () ? 0 : 1);
	}

	public void setMusicSource (AudioSource source)
	{
		musicSource = source;
		applyMusic ();
	}

	void applyMusic ()
	{
		// musicSource stays null until setMusicSource is called, so earlier toggles only save the
		// flag.
		if (musicSource != null)
			musicSource.mute = !isMusicOn ();
	}
}

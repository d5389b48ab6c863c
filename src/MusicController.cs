/*
 * Keeps one music object alive across scene loads and hands its AudioSource to the sound manager;
 * later copies destroy themselves.
 */
using UnityEngine;

public class MusicController : MonoBehaviour
{
	static bool instanceExists = false;

	// Use this for initialization
	void Start ()
	{
		if (instanceExists)
			DestroyImmediate (gameObject);
		else {
			DontDestroyOnLoad (gameObject);
			instanceExists = true;
			SSSoundManager.instance.setMusicSource (transform.GetComponent<AudioSource> ());
		}
	}
}

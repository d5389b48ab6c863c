using UnityEngine;

public class MusicController : MonoBehaviour
{
	// Use this for initialization
	static bool instance = false;

	void Start ()
	{
		if (instance)
			DestroyImmediate (gameObject);
		else {
			DontDestroyOnLoad (gameObject);
			instance = true;
			SSSoundManager.instance.setMusicSource (transform.GetComponent<AudioSource> ());
		}
	}
}

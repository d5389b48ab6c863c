/*
 * Sets up the play scene: Start loads "backgrounds/backgroundN" for the current level as the
 * background sprite and passes the sound setting to the audio player, and Update copies the game
 * manager score into the coin label whenever it changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayAreaManager : MonoBehaviour
{

	public GameObject background;

	public GameObject coinsLabel;

	long scoreCheck = 0;

	public int thisScore;
	public GameObject popinPrefab;

	// Use this for initialization
	void Start ()
	{
		coinsLabel.GetComponent<Text> ().text = "0";

		Texture2D texture = (Texture2D)Resources.Load ("backgrounds/background" + SSLevelManager.instance.currentLevel.ToString ());
		background.GetComponent<SpriteRenderer> ().sprite = Sprite.Create(texture, new Rect (0.0f, 0.0f, texture.width, texture.height), new Vector2 (0f, 0f)); 
		// The shader effect starts at full strength; the end-of-level popup tweens it from 1 down
		// to 0.
		background.GetComponent<SpriteRenderer> ().material.SetFloat ("_EffectAmount", 1);
        background.transform.position = new Vector3(-12.5f, -20, 100);
		GameObject.Find ("GameManagerPanel").GetComponent<AudioPlayer> ().enableSoundFX = SSSoundManager.instance.isSoundOn ();
	}

	// Update is called once per frame
	void Update ()
	{
		if (JMFUtils.gm.score != scoreCheck) {
			UpdateCoinsValue (JMFUtils.gm.score - scoreCheck);
			scoreCheck = JMFUtils.gm.score;
		}
	}

	void UpdateCoinsValue (long coinsGained)
	{
		coinsLabel.GetComponent<Text> ().text = string.Format ("{0:n0}", JMFUtils.gm.score);
	}

	public void GoToLevelSelect ()
	{
		Application.LoadLevel (1);
	}
}

/*
 * Drives the level select screen, a horizontal strip of level panels the player swipes through,
 * and shows the coin balance, level name, best score or unlock price and play button text for the
 * centred panel. Start shows coins, lays out panels through SetUpLevels and centres the highest
 * reached level with MoveToLevel, the one place that tweens the panels and rewrites the labels.
 * Update, the swipe handling and PlayClicked all funnel back into it. currentLevel is the shared
 * state every handler reads, and coins and unlock state come from the game manager singleton.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectManager : MonoBehaviour
{

	public GameObject coinsLabel;
	public GameObject background;
	public GameObject levelLabel;
	public GameObject levelStatusLabel;
	public GameObject playButtonLabel;
	public Transform defaultPanel;
	public Transform canvas;
	public Texture2D[] textures;
	public int startCoinCost = 2000;
	public int coinCostIncrease = 3000;
	/// <summary>
	/// Zero-based index of the centred panel; the label shows it plus one.
	/// </summary>
	int currentLevel;
	public int levelPanelOffset = 320;
	public GameObject[] panels;

	public int coinValue;

	void Start ()
	{
		// The cached balance lets Update notice coins added elsewhere, such as after an ad shown
		// from PlayClicked.
		coinValue = SSGameManager.instance.coins;
		coinsLabel.GetComponent<Text> ().text = string.Format ("{0:n0}", SSGameManager.instance.coins);
		SetUpLevels ();
		if (SSLevelManager.instance.fromGameScreen) {
			AdsorbAds.ShowInterstitialAd ();
		}
	}

	public void Update ()
	{
		if (coinValue != SSGameManager.instance.coins) {
			coinsLabel.GetComponent<Text> ().text = string.Format ("{0:n0}", SSGameManager.instance.coins);
			// Re-running MoveToLevel refreshes the button, so "Get Coins" turns into "Unlock" once
			// the balance covers the price.
			MoveToLevel (currentLevel);
			coinValue = SSGameManager.instance.coins;
		}

		if (Input.GetMouseButtonDown (0)) {
			lastMousePos = Input.mousePosition;
			mouseSwiping = true;
		}
		if (mouseSwiping) {
			for (int i = 0; i < panels.Length; ++i) {
				// While dragging, panels follow the pointer: with offset 320, currentLevel 2 and
				// the pointer 50 px left of where it went down, panel 3 sits at 960 - 640 - 50 =
				// 270.
				panels [i].transform.localPosition = new Vector3 (levelPanelOffset * i - currentLevel * levelPanelOffset - (lastMousePos - Input.mousePosition).x, 135);
			}
		}

		if (mouseSwiping)
			if ((Input.mousePosition - lastMousePos).x < -100) {
				MoveToLevel (currentLevel + 1);
				mouseSwiping = false;
			}
		if (mouseSwiping)
			if ((Input.mousePosition - lastMousePos).x > 100) {
				MoveToLevel (currentLevel - 1);
				mouseSwiping = false;
			}

		if (Input.GetMouseButtonUp (0) && mouseSwiping) {
			mouseSwiping = false;
			// Releasing before either threshold snaps the strip back to the current panel.
			MoveToLevel (currentLevel);
		}
	}

	public Vector3    lastMousePos;
	public bool       mouseSwiping;

	public void MoveToLevel (int levelNumber)
	{
		// Indexes outside 0 to numberOfLevels - 1 re-centre the current panel instead, so swiping
		// past either end springs back.
		if (levelNumber >= SSGameManager.instance.numberOfLevels || levelNumber < 0) {
			MoveToLevel (currentLevel);
			return;
		}
		levelLabel.GetComponent<Text> ().text = "Level " + (levelNumber + 1).ToString ();
		for (int i = 0; i < panels.Length; ++i) {
			// Cancelling running tweens first stops an earlier move from fighting the new one.
			LeanTween.cancel (panels [i]);
			LeanTween.moveLocal (panels [i], new Vector3 (-levelNumber * levelPanelOffset + levelPanelOffset * i, 135), 0.3f);
		}
		
		// The screen background takes the sprite of "PanelBackground" under the centred panel's
		// second child.
		SetAverageColour (panels [levelNumber].transform.GetChild (1).FindChild ("PanelBackground").GetComponent<Image> ().sprite);
		currentLevel = levelNumber;
		if (SSGameManager.instance.getLevelUnlocked (currentLevel)) {
			if (SSGameManager.instance.getLevelScore (currentLevel) == 0) {
				levelStatusLabel.GetComponent<Text> ().text = "NEW Level";
			} else {
				levelStatusLabel.GetComponent<Text> ().text = "Best score: " + SSGameManager.instance.getLevelScore (currentLevel).ToString ();
			} 
			playButtonLabel.GetComponent<Text> ().text = "Play";
		} else {
			// The price grows by coinCostIncrease per level: with the defaults, index 3 costs (3 -
			// 1) * 3000 + 2000 = 8000 coins.
			int cost = (currentLevel - 1) * coinCostIncrease + startCoinCost;
			levelStatusLabel.GetComponent<Text> ().text = "Unlock for\n" + string.Format ("{0:n0}", cost) + " coins";
			if (cost > SSGameManager.instance.coins) {
				playButtonLabel.GetComponent<Text> ().text = "Get Coins";
			} else {
				playButtonLabel.GetComponent<Text> ().text = "Unlock";
			} 
		}
	}

	public void SetUpLevels ()
	{
		for (int i = 0; i < panels.Length; ++i) {
			// Starting positions put panel 1 at x = 0 before MoveToLevel tweens the strip from
			// there.
			panels [i].transform.localPosition = new Vector3 (levelPanelOffset * i - levelPanelOffset, 135);
			if (SSGameManager.instance.getLevelUnlocked (i)) {
				// The third child is the locked overlay, shown only for levels not yet unlocked.
				panels [i].transform.GetChild (2).gameObject.SetActive (false);
			} else {
				panels [i].transform.GetChild (2).gameObject.SetActive (true);
			}
		}
		MoveToLevel (SSGameManager.instance.getMaxLevel ());
	}

	public void SetAverageColour (Sprite sprite)
	{
		background.GetComponent<Image> ().sprite = sprite;	       
	}

	public void MenuClicked ()
	{
		Application.LoadLevel (0);
	}

	public void saveImageClicked ()
	{
		// Saves the current level's texture as "levelN.png", N one-based, in the persistent data
		// folder.
		System.IO.File.WriteAllBytes (System.IO.Path.Combine (Application.persistentDataPath, "level" + (currentLevel + 1) + ".png"), textures [currentLevel].EncodeToPNG ());
	}

	public void PlayClicked ()
	{
		if (SSGameManager.instance.getLevelUnlocked (currentLevel)) {                                
			SSLevelManager.instance.loadLevel (currentLevel);                  
		} else {
			// Same price as MoveToLevel; when coins fall short, a neutral ad is shown if ready,
			// otherwise an "offer_wall" achievement is reported.
			int cost = (currentLevel - 1) * coinCostIncrease + startCoinCost;
			if (cost > SSGameManager.instance.coins) {
				if (SSAdsManager.instance.neutralReady) {
					AdsorbAds.ShowNeutralAd ();
				} else {
					AdsorbAds.ReportAchievement ("offer_wall");
				} 
			} else {
				// After paying, hiding the overlay, redrawing coins and calling MoveToLevel switch
				// the panel to its playable state.
				SSGameManager.instance.unlockLevel (currentLevel, cost);
				panels [currentLevel].transform.GetChild (2).gameObject.SetActive (false);
				coinsLabel.GetComponent<Text> ().text = string.Format ("{0:n0}", SSGameManager.instance.coins); 
				MoveToLevel (currentLevel);
			}
		}
	}
}

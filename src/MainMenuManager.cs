/*
 * Sets up the main menu: Start initialises the sound, game data, ads and payments singletons,
 * hides store buttons for one market, decides whether to slide in the daily reward screen and sets
 * the music and sound labels. The reward flow ends in boxClicked, which pays a random amount once
 * and slides the screen back out. Other handlers leave for scene 1 or 3, toggle audio and refresh
 * its label, or start the remove-ads purchase, while Update keeps the remove-ads button hidden
 * once the stored flag is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using OnePF;
using TMPro;

public class MainMenuManager : MonoBehaviour
{

	public GameObject background;
	public GameObject particleEffect;

	public GameObject dailyRewardScreen;
	public GameObject dailyRewardText;
	public GameSettingsSO settings;

	// Use this for initialization
	void Start ()
	{
		SSSoundManager.instance.init ();
		SSGameManager.instance.InitialiseGameData ();
		SSAdsManager.instance.Initialise ();
        AdsorbAds.EnableLocalNotification("Come back to collect your daily reward!");
        AdsorbAds.EnterGameScreen ("main_menu", true);
        
        if(AdsorbAds.GetMarket() == "wildtangent"){
			GameObject.Find("RemoveAds").SetActive (false);
			GameObject.Find("EmailButton").SetActive (false);
			GameObject.Find("MoreGames").SetActive (false);
			AdsorbAds.SuspendAdsForHours (-1);
		}
		SSPaymentsManager.instance.Initialise ();


		// "PlayedDate" holds the time of the last reward offer as DateTime text; a first launch
		// only stores it, so no reward appears then.
		string lastPlayed = PlayerPrefs.GetString ("PlayedDate", string.Empty);
		if (lastPlayed == string.Empty) {
			lastPlayed = System.DateTime.Now.ToString ();
			PlayerPrefs.SetString ("PlayedDate", lastPlayed);
		} else {
			DateTime storedDate = new DateTime ();
			// If the text fails to parse, storedDate is DateTime.MinValue, so the gap is huge and
			// the reward shows.
			DateTime.TryParse (lastPlayed, out storedDate);
			DateTime today = System.DateTime.Now;
			// Days counts whole 24-hour spans, so a launch 23 hours later gives 0 and no reward
			// even on a new calendar day.
			int daysApart = (today - storedDate).Days;
			if (daysApart > 0) {
				PlayerPrefs.SetString ("PlayedDate", System.DateTime.Now.ToString ());
				LeanTween.moveLocalY (dailyRewardScreen, 0, 1.5f).setEase (LeanTweenType.easeInOutSine);
			}
		}

		if (SSSoundManager.instance.isMusicOn ()) {
			GameObject.Find ("MusicText").GetComponent<Text> ().text = "Music On";
		} else {
			GameObject.Find ("MusicText").GetComponent<Text> ().text = "Music Off";
		}
		if (SSSoundManager.instance.isSoundOn ()) {
			GameObject.Find ("SoundText").GetComponent<Text> ().text = "Sound On";
		} else {
			GameObject.Find ("SoundText").GetComponent<Text> ().text = "Sound Off";
		}
		// The stored flag is 1 once ads were removed; the Find check avoids a null reference when
		// the button is already gone.
		if (PlayerPrefs.HasKey ("removeads") && PlayerPrefs.GetInt ("removeads") == 1 && GameObject.Find ("RemoveAds") != null) {
			GameObject.Find ("RemoveAds").SetActive (false);
		}
	}

	public void Update ()
	{
		// Checked each frame so the button disappears as soon as a purchase sets the flag while
		// the menu is open; Find only sees active objects, so this stops once it is hidden.
		if (GameObject.Find ("RemoveAds") != null) {
			if (PlayerPrefs.HasKey ("removeads") && PlayerPrefs.GetInt ("removeads") == 1) {
				GameObject.Find ("RemoveAds").SetActive (false);
			}
		}
	}

	public void boxClicked (int boxNumber)
	{
		// Only the first box click in this menu's lifetime pays out; later clicks return at once.
		if (boxClickedCheck)
			return;
		boxClickedCheck = true;
		// The integer Range excludes 8, so the reward is 2000 to 7000 in steps of 1000.
		int coinAmount = UnityEngine.Random.Range (2, 8) * 1000;
		dailyRewardText.GetComponent<TextMeshProUGUI> ().text = string.Format ("{0:n0}", coinAmount);
		if (boxNumber == 1)
			LeanTween.scale (GameObject.Find ("Box1"), Vector3.zero, 0.8f).setEase (LeanTweenType.easeInOutSine);
		else if (boxNumber == 2)
			LeanTween.scale (GameObject.Find ("Box2"), Vector3.zero, 0.8f).setEase (LeanTweenType.easeInOutSine);
		else if (boxNumber == 3)
			LeanTween.scale (GameObject.Find ("Box3"), Vector3.zero, 0.8f).setEase (LeanTweenType.easeInOutSine);

		LeanTween.scale (dailyRewardText, Vector3.one, 0.5f).setEase (LeanTweenType.easeInOutSine);

		SSGameManager.instance.coins += coinAmount;

		// The screen waits 3 seconds before sliding out, leaving time to read the amount.
		LeanTween.moveLocalY (dailyRewardScreen, -700, 1.5f).setEase (LeanTweenType.easeInBack).setDelay (3);
		GameObject.Find ("coinBurst").GetComponent<ParticleSystem> ().Play ();
	}

	bool boxClickedCheck = false;

	public void PlayClicked ()
	{
		AdsorbAds.LeaveGameScreen ();
		// Clearing fromGameScreen stops level select from showing its interstitial ad on arrival.
		SSLevelManager.instance.fromGameScreen = false;
		Application.LoadLevel (1);
	}

	public void StoryClicked ()
	{
		AdsorbAds.LeaveGameScreen ();
		SSLevelManager.instance.fromGameScreen = false;
		Application.LoadLevel (3);
	}

	public void EmailClicked ()
	{
        AdsorbAds.ShowNewsletter();
	}

	public void MoreGamesClicked ()
	{
		AdsorbAds.ShowMoreGames ();
	}

	public void QuitClicked ()
	{
		Application.Quit ();
	}

	public void toggleMusic ()
	{
		SSSoundManager.instance.toggleMusic ();

		if (SSSoundManager.instance.isMusicOn ()) {
			GameObject.Find ("MusicText").GetComponent<Text> ().text = "Music On";
		} else {
			GameObject.Find ("MusicText").GetComponent<Text> ().text = "Music Off";
		}
	}

	public void purchaseIAP ()
	{
		if (AdsorbAds.GetMarket () == "googleplay") {
			// On Google Play the product id is the bundle id plus ".removeads"; elsewhere the
			// payments manager's success handler is called straight away with null.
			OpenIAB.purchaseProduct (Application.bundleIdentifier + ".removeads", string.Empty);
		} else {
			SSPaymentsManager.instance.OnPurchaseSucceededEvent (null);
		}
	}

	public void toggleSound ()
	{
		SSSoundManager.instance.toggleSound ();

		if (SSSoundManager.instance.isSoundOn ()) {
			GameObject.Find ("SoundText").GetComponent<Text> ().text = "Sound On";
		} else {
			GameObject.Find ("SoundText").GetComponent<Text> ().text = "Sound Off";
		}
	}
}

/*
 * xUnit tests that drive the game through the same Program.Do and Program.Run calls the example
 * host uses, then check labels, positions, saved prefs and printed output. Each test gets a fresh
 * instance whose constructor wipes PlayerPrefs, captures the console and resets flags on the
 * shared singletons. The tests also share static state such as GameObject.all and the prefs file,
 * so parallel runs are turned off. Start always reloads the main menu before typing any lines.
 */
using System;
using System.IO;
using System.Linq;
using OnePF;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// Collects everything printed during a test: ad, billing and analytics messages as well as the
	/// scene dumps from Run.
	/// </summary>
	StringWriter output = new StringWriter ();
	SSGameManager game = SSGameManager.instance;

	/// <summary>
	/// Objects left by an earlier test are cleared only when Start loads scene 0, which removes
	/// every object not marked as kept.
	/// </summary>
	public GameTests ()
	{
		// DeleteAll clears the cached dictionary and deletes the file, so prefs from an earlier
		// test or run do not carry over.
		PlayerPrefs.DeleteAll ();
		Console.SetOut (output);
		Application.sceneLoader = Program.Build;
		SSLevelManager.instance.fromGameScreen = false;
		SSAdsManager.instance.neutralReady = SSAdsManager.instance.successReady = false;
	}

	static void Start (params string[] lines)
	{
		// LoadLevel only queues scene 0. The first frame in Run builds the menu, and the next
		// frame runs Start on its scripts.
		Application.LoadLevel (0);
		Program.Run ();
		Type (lines);
	}

	static void Type (params string[] lines)
	{
		foreach (string line in lines) {
			Program.Do (line);
			Program.Run ();
		}
	}

	static string Labels (params string[] names)
	{
		// Find sees only active objects, so a hidden or missing label throws
		// NullReferenceException instead of failing an assert.
		return string.Join (" ", names.Select (n => GameObject.Find (n).GetComponent<Text> ().text));
	}

	static float Y (string name)
	{
		return GameObject.Find (name).transform.localPosition.y;
	}

	string printed { get { return output.ToString (); } }

	/// <summary>
	/// Unlike Find, this uses GameObject.all.First, so it also reaches inactive objects. The child
	/// path is a '/'-separated list of names, such as Mask/cover1.
	/// </summary>
	static bool Shown (string name, string child)
	{
		return GameObject.all.First (o => o.name == name).transform.Find (child).gameObject.activeInHierarchy;
	}

	[Fact]
	public void StartSetsUpTheMenuAndHidesWhatIsNotForSale ()
	{
		Start ();
		Assert.True (PlayerPrefs.HasKey ("PlayedDate"));
		Assert.Equal ("Music On Sound On", Labels ("MusicText", "SoundText"));
		Assert.NotNull (GameObject.Find ("RemoveAds"));
		PlayerPrefs.SetInt ("removeads", 1);
		Start ();
		Assert.Null (GameObject.Find ("RemoveAds"));
		PlayerPrefs.DeleteAll ();
		AdsorbAds.market = "wildtangent";
		Start ();
		// The market is restored before the asserts, so a failure here cannot leave the static
		// value changed for later tests.
		AdsorbAds.market = "googleplay";
		Assert.Null (GameObject.Find ("RemoveAds") ?? GameObject.Find ("EmailButton") ?? GameObject.Find ("MoreGames"));
		Assert.Contains ("ads suspended", printed);
	}

	[Fact]
	public void DailyRewardGivesCoinsOnceThenSlidesAway ()
	{
		// A PlayedDate one day back makes a reward due, so the panel is expected at y 0 after
		// Start.
		PlayerPrefs.SetString ("PlayedDate", DateTime.Now.AddDays (-1).ToString ());
		Start ();
		Assert.Equal (0, Y ("DailyReward"));
		Type ("boxClicked 2");
		int coins = game.coins;
		// The reward is random, so the test only checks that it falls between 2000 and 7000.
		Assert.InRange (coins, 2000, 7000);
		Assert.Equal (-700, Y ("DailyReward"));
		Type ("boxClicked 1");
		Assert.Equal (coins, game.coins);
	}

	[Fact]
	public void MusicAndSoundSwitchesAreKeptAndMuteTheMusic ()
	{
		Start ("toggleMusic", "toggleSound");
		// Reloading the menu shows that both switches were read back from prefs, not kept in the
		// scene.
		Start ();
		Assert.Equal ("Music Off Sound Off", Labels ("MusicText", "SoundText"));
		AudioSource music = Assert.Single (GameObject.all, o => o.GetComponent<MusicController> () != null).GetComponent<AudioSource> ();
		Assert.True (music.mute);
		Type ("toggleMusic");
		Assert.False (music.mute);
	}

	[Fact]
	public void RemoveAdsIsRefusedByTheStoreAndHiddenOnceBought ()
	{
		Start ("purchaseIAP");
		Assert.Contains ("refused", printed);
		Assert.NotNull (GameObject.Find ("RemoveAds"));
		// The billing class here refuses every purchase, so the success event is raised by hand.
		// Invoking it throws if nothing subscribed during the menu's start.
		OpenIABEventManager.purchaseSucceededEvent (new Purchase ());
		Program.Run ();
		Assert.Null (GameObject.Find ("RemoveAds"));
	}

	[Fact]
	public void MenuButtonsOpenTheirScreensAndPages ()
	{
		bool quit = false;
		// Replacing quitHandler stops QuitClicked from calling Environment.Exit and ending the
		// test run.
		Application.quitHandler = () => quit = true;
		Start ("EmailClicked", "MoreGamesClicked", "QuitClicked", "StoryClicked");
		Assert.Contains ("newsletter", printed);
		Assert.Contains ("more games", printed);
		Assert.True (quit);
		// StoryClicked runs last, so the story map (scene 3) is the scene left loaded.
		Assert.Equal (3, Application.loadedLevel);
		Start ("PlayClicked");
		Assert.Equal (1, Application.loadedLevel);
	}

	[Fact]
	public void LevelSelectOpensOnTheFurthestUnlockedLevel ()
	{
		game.coins = 3000;
		// A cost of 0 unlocks level index 1 for free, and it shows as "Level 2" because labels
		// count from 1.
		game.unlockLevel (1, 0);
		Start ("PlayClicked");
		Assert.Equal ("3,000 Level 2 NEW Level Play", Labels ("Coins", "Level", "LevelStatus", "PlayLabel"));
		Assert.False (Shown ("Panel2", "Lock"));
		Assert.True (Shown ("Panel3", "Lock"));
		Assert.DoesNotContain ("interstitial", printed);
		// With fromGameScreen set, entering level select is expected to request an interstitial.
		SSLevelManager.instance.fromGameScreen = true;
		Application.LoadLevel (1);
		Program.Run ();
		Assert.Contains ("interstitial", printed);
	}

	[Fact]
	public void BrowsingShowsEachLevelsStateAndStaysInRange ()
	{
		game.setLevelScore (0, 900);
		Start ("PlayClicked");
		Assert.Equal ("Best score: 900", Labels ("LevelStatus"));
		// MoveToLevel 1 reaches the screen's method as an int through Do. drag -150 then swipes
		// one level forward, from Level 2 to Level 3.
		Type ("MoveToLevel 1");
		Assert.Equal ("Unlock for\n2,000 coins Get Coins", Labels ("LevelStatus", "PlayLabel"));
		Type ("drag -150");
		Assert.Equal ("Level 3 Unlock for\n5,000 coins", Labels ("Level", "LevelStatus"));
		game.coins = 5000;
		// A 40-pixel drag is too short to change level, so the panel is expected to settle back at
		// x 0.
		Type ("drag 40");
		Assert.Equal ("Level 3 Unlock", Labels ("Level", "PlayLabel"));
		Assert.Equal (0, GameObject.Find ("Panel3").transform.localPosition.x);
		// drag 150 returns to Level 2, and MoveToLevel -1 is out of range, so the level is
		// expected to stay there.
		Type ("drag 150", "MoveToLevel -1");
		Assert.Equal ("Level 2", Labels ("Level"));
		// Level 5 is the last of the five levels, so swiping forward from it leaves it showing.
		Type ("MoveToLevel 4", "drag -150");
		Assert.Equal ("Level 5", Labels ("Level"));
	}

	[Fact]
	public void PlayStartsAnUnlockedLevelAndUnlocksOrOffersCoins ()
	{
		// The first PlayClicked opens level select. The second, on locked level index 1 with no
		// coins, is expected to offer coins instead.
		Start ("PlayClicked", "MoveToLevel 1", "PlayClicked");
		Assert.Contains ("offer_wall", printed);
		// Once a neutral ad is marked ready, PlayClicked is expected to try that ad, and the ad
		// layer here reports that it failed.
		AdsorbEvents.adsorbOnNeutralRewardedAdLoaded ("neutral");
		Type ("PlayClicked");
		Assert.Contains ("no neutral ad", printed);
		game.coins = 2500;
		// Unlocking costs 2000, so 2500 coins leave 500. The next PlayClicked then loads scene 2
		// with currentLevel 1.
		Type ("PlayClicked");
		Assert.Equal (500, game.coins);
		Assert.False (Shown ("Panel2", "Lock"));
		Type ("PlayClicked");
		Assert.Equal (2, Application.loadedLevel);
		Assert.Equal (1, SSLevelManager.instance.currentLevel);
	}

	[Fact]
	public void SaveImageAndMenuButtons ()
	{
		// Level index 2 is saved as level3.png, because file names count from 1.
		string saved = Path.Combine (Application.persistentDataPath, "level3.png");
		File.Delete (saved);
		Start ("PlayClicked", "MoveToLevel 2", "saveImageClicked");
		// The saved file matches the source byte for byte, because EncodeToPNG here returns the
		// bytes read at load time.
		Assert.Equal (File.ReadAllBytes (AppContext.BaseDirectory + "Resources/backgrounds/background2.png"), File.ReadAllBytes (saved));
		Type ("MenuClicked");
		Assert.Equal (0, Application.loadedLevel);
	}

	[Fact]
	public void LevelScreenShowsItsBackgroundAndFollowsTheScore ()
	{
		Start ("toggleSound");
		// loadLevel only queues scene 2, so the empty line that follows runs the frames that build
		// it.
		SSLevelManager.instance.loadLevel (3);
		Type ("", "score 1200");
		Assert.Equal (4, GameObject.Find ("background").GetComponent<SpriteRenderer> ().sprite.texture.width);
		// Sound was switched off in the menu, so the level screen is expected to disable sound
		// effects.
		Assert.False (GameObject.Find ("GameManagerPanel").GetComponent<AudioPlayer> ().enableSoundFX);
		Assert.Equal ("1,200", Labels ("Coins"));
		Type ("GoToLevelSelect");
		Assert.Equal (1, Application.loadedLevel);
	}

	[Fact]
	public void RelaxedLevelEndAddsCoinsAndKeepsTheBestScore ()
	{
		// The second PlayClicked starts the first level. A win at 1200 adds 1200 coins and records
		// 1200 as the best score.
		Start ("PlayClicked", "PlayClicked", "score 1200", "won");
		Assert.Equal (1200, game.coins);
		Assert.Equal ("CoinsEarned: 1200 Best Score: 1200", Labels ("Text1", "Text2"));
		Assert.Null (GameObject.Find ("TopHUD"));
		// A later win at 500 adds coins (1200 + 500 = 1700), but the best score is expected to
		// stay 1200.
		Type ("GoToLevelSelect", "PlayClicked", "score 500", "won");
		Assert.Equal (1700, game.coins);
		Assert.Equal ("Best Score: 1200", Labels ("Text2"));
	}

	[Fact]
	public void StoryLevelWonAdvancesTheStoryOnlyWhenCurrent ()
	{
		// story loads scene 4 at saved story level 0. Winning the current story level moves the
		// saved level to 1.
		Start ("StoryClicked", "story", "score 500", "won");
		Assert.Equal (1, game.getStoryLevel ());
		Assert.Equal ("500 Level Complete", game.coins + " " + Labels ("EndLevelTitle"));
		Type ("goToMenu");
		Assert.Equal (3, Application.loadedLevel);
		Assert.False (Shown ("Card1", "Mask/cover1"));
		Type ("story", "lost");
		Assert.Equal ("Level Failed", Labels ("EndLevelTitle"));
		Type ("story");
		// Setting actualStoryLevel to 0 while the saved level is 1 makes this a replay of an
		// earlier level, so the saved level is expected to stay 1.
		SSLevelManager.instance.actualStoryLevel = 0;
		Type ("won");
		Assert.Equal (1, game.getStoryLevel ());
	}

	[Fact]
	public void LeavingThePopupGoesThroughAReadyAdWhenWon ()
	{
		// After a win with a success ad ready, goToMenu is expected to try the ad, then land on
		// level select with fromGameScreen set.
		Start ("PlayClicked", "PlayClicked", "won");
		AdsorbEvents.adsorbOnSuccessRewardedAdLoaded ("success");
		Type ("goToMenu");
		Assert.Contains ("no success ad", printed);
		Assert.Equal (1, Application.loadedLevel);
		Assert.True (SSLevelManager.instance.fromGameScreen);
		// After a loss, the ready ad is expected to go unused: successReady stays true and the
		// story map loads.
		Type ("MenuClicked", "story", "lost");
		AdsorbEvents.adsorbOnSuccessRewardedAdLoaded ("success");
		Type ("goToMenu");
		Assert.Equal (3, Application.loadedLevel);
		Assert.True (SSAdsManager.instance.successReady);
	}

	[Fact]
	public void StoryMapCardsLoseACoverPerWonLevel ()
	{
		// With story level 4, the expected state is that card 1 has lost all three covers and card
		// 2 has lost one (4 = 3 + 1).
		game.setStoryLevel (4);
		Start ("StoryClicked");
		Assert.False (Shown ("Card1", "Mask/cover3"));
		Assert.False (Shown ("Card2", "Mask/cover1"));
		Assert.True (Shown ("Card2", "Mask/cover2"));
		Type ("story");
		Assert.Equal (4, SSLevelManager.instance.actualStoryLevel);
		Assert.Equal (4, Application.loadedLevel);
	}
}

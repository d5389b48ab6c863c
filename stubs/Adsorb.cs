// Plain stand-in for the Adsorb ads SDK: there is no ad network here, so no ad ever loads; each call prints what the game asked for.
using System;

public static class AdsorbEvents
{
	public static Action<string> adsorbOnNeutralRewardedAdLoaded, adsorbOnNeutralRewardedAdDismissed, adsorbOnNeutralRewardedAdFailed, adsorbOnNeutralRewardGranted;
	public static Action<string> adsorbOnSuccessRewardedAdLoaded, adsorbOnSuccessRewardedAdDismissed, adsorbOnSuccessRewardedAdFailed, adsorbOnSuccessRewardGranted;
}

public static class AdsorbAds
{
	public static string market = "googleplay";
	static bool adsOff;

	static void say (string line)
	{
		Console.WriteLine ("ads: " + line);
	}

	static void show (string ad, Action<string> failed)
	{
		say (adsOff ? "ads are off, no " + ad + " ad" : "no " + ad + " ad loads here");
		if (failed != null)
			failed (ad);
	}

	public static void EnableLocalNotification (string message)
	{
		say ("local notification: " + message);
	}

	public static void EnterGameScreen (string screen, bool showAds)
	{
		say ("enter screen " + screen);
	}

	public static void LeaveGameScreen ()
	{
		say ("leave screen");
	}

	public static string GetMarket ()
	{
		return market;
	}

	public static void SuspendAdsForHours (int hours)
	{
		adsOff = true;
		say ("ads suspended for " + (hours < 0 ? "good" : hours + " hours"));
	}

	public static void ShowInterstitialAd ()
	{
		show ("interstitial", null);
	}

	public static void ShowNeutralAd ()
	{
		show ("neutral", AdsorbEvents.adsorbOnNeutralRewardedAdFailed);
	}

	public static void ShowSuccessAd ()
	{
		show ("success", AdsorbEvents.adsorbOnSuccessRewardedAdFailed);
	}

	public static void ReportAchievement (string achievement)
	{
		say ("achievement " + achievement);
	}

	public static void ShowNewsletter ()
	{
		say ("newsletter");
	}

	public static void ShowMoreGames ()
	{
		say ("more games");
	}
}

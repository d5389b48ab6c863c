/// <summary>
/// Tracks whether a neutral and a success rewarded ad are ready by listening to the ad events,
/// through one shared instance. Each Loaded event sets its flag, and Dismissed or Failed clears it.
/// Initialise subscribes only on its first call, so calling it again does not add a second set of
/// handlers.
/// </summary>
public class SSAdsManager
{
	public static SSAdsManager instance = new SSAdsManager ();
	public bool neutralReady;
	public bool successReady;
	bool initialised;

	public void Initialise ()
	{
		if (initialised)
			return;
		initialised = true;
		AdsorbEvents.adsorbOnNeutralRewardedAdLoaded += tag => neutralReady = true;
		AdsorbEvents.adsorbOnNeutralRewardedAdDismissed += tag => neutralReady = false;
		AdsorbEvents.adsorbOnNeutralRewardedAdFailed += tag => neutralReady = false;
		AdsorbEvents.adsorbOnSuccessRewardedAdLoaded += tag => successReady = true;
		AdsorbEvents.adsorbOnSuccessRewardedAdDismissed += tag => successReady = false;
		AdsorbEvents.adsorbOnSuccessRewardedAdFailed += tag => successReady = false;
	}
}

/*
 * Runs the end-of-level popup. init reads the final score and branches on mode: relaxed levels
 * bank it as coins, keep the best score and reveal the summary in stages, while story levels log a
 * won or failed analytics event, and a win also banks coins and may advance story progress.
 * goToMenu then leaves the scene, first through a rewarded ad when the player won and one is
 * ready. It hooks one handler to that ad's dismissed, failed and granted events, and the handler
 * unhooks all three before loading the next scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class PopInScript : MonoBehaviour
{
	public GameObject background;

	public bool playerWon = true;

	void Start ()
	{
		background = GameObject.Find ("background");
	}

	/// <summary>
	/// Tween callback on the background shader's "_EffectAmount"; both winning paths run it from 1
	/// to 0 over 2 seconds.
	/// </summary>
	void onTweenValue (float val)
	{
		background.GetComponent<SpriteRenderer> ().material.SetFloat ("_EffectAmount", val);
	}

	public void init ()
	{
		if (!SSLevelManager.instance.isStoryLevel) {
			var eventName = "levelRelaxedFinished";
			// totalCoins is recorded before this round's score is added below.
			var parameters = new Dictionary<string, object> () {
				{ "level", SSLevelManager.instance.currentLevel },
				{ "coinsEarned", System.Convert.ToInt32 (JMFUtils.gm.score) },
				{ "totalCoins", SSGameManager.instance.coins }
			};
			Analytics.CustomEvent (eventName, parameters);

			// Convert.ToInt32 throws OverflowException if the long score is beyond int range.
			SSGameManager.instance.coins += System.Convert.ToInt32 (JMFUtils.gm.score);
			// The best score is replaced only when strictly beaten.
			if (SSGameManager.instance.getLevelScore (SSLevelManager.instance.currentLevel) < JMFUtils.gm.score) {
				SSGameManager.instance.setLevelScore (SSLevelManager.instance.currentLevel, System.Convert.ToInt32 (JMFUtils.gm.score));
			}
			GameObject.Find ("Text1").GetComponent<Text> ().text = "CoinsEarned: " + JMFUtils.gm.score.ToString ();
			GameObject.Find ("Text2").GetComponent<Text> ().text = "Best Score: " + SSGameManager.instance.getLevelScore (SSLevelManager.instance.currentLevel).ToString ();
			GameObject.Find ("TopHUD").SetActive (false);
			LeanTween.value (gameObject, onTweenValue, 1, 0, 2);

			GameObject.Find ("Particle").GetComponent<ParticleSystem> ().Play ();
			// Zeroing the mask scale lets it grow in last of the staggered reveals: title at 2 s,
			// then each item 0.5 s later.
			GameObject.Find ("RoundedMask 1").transform.localScale = Vector3.zero;
			LeanTween.scale (GameObject.Find ("EndLevelTitle"), Vector3.one, 0.8f).setDelay (2).setEase (LeanTweenType.easeInOutSine);
			LeanTween.scale (GameObject.Find ("Text1"), Vector3.one, 0.8f).setDelay (2.5f).setEase (LeanTweenType.easeInOutSine);						
			LeanTween.scale (GameObject.Find ("Text2"), Vector3.one, 0.8f).setDelay (3).setEase (LeanTweenType.easeInOutSine);
			LeanTween.scale (GameObject.Find ("RoundedMask 1"), Vector3.one, 0.8f).setDelay (3.5f).setEase (LeanTweenType.easeInOutSine);
		} else {
			if (playerWon) {
				var eventName = "level" + SSLevelManager.instance.actualStoryLevel.ToString () + "StoryWon";
				var parameters = new Dictionary<string, object> () {
					{ "level", SSLevelManager.instance.actualStoryLevel },
					{ "coinsEarned", System.Convert.ToInt32 (JMFUtils.gm.score) },
					{ "totalCoins", SSGameManager.instance.coins },
					{ "timeTaken", JMFUtils.wc.timeKeeper }
				};
				Analytics.CustomEvent (eventName, parameters);

				// Only winning the furthest reached story level advances progress; replaying an
				// earlier one leaves it unchanged.
				if (SSLevelManager.instance.actualStoryLevel == SSGameManager.instance.getStoryLevel ()) {
					SSGameManager.instance.setStoryLevel (SSGameManager.instance.getStoryLevel () + 1);
				}

				SSGameManager.instance.coins += System.Convert.ToInt32 (JMFUtils.gm.score);

				GameObject.Find ("TopHUD").SetActive (false);
				GameObject.Find ("EndLevelTitle").GetComponent<Text> ().text = "Level Complete";
				GameObject.Find ("Text1").GetComponent<Text> ().text = "CoinsEarned: " + JMFUtils.gm.score.ToString ();
				SSLevelManager.instance.levelScore = System.Convert.ToInt32 (JMFUtils.gm.score);
				LeanTween.scale (GameObject.Find ("EndLevelTitle"), Vector3.one, 0.8f).setEase (LeanTweenType.easeInOutSine);
				LeanTween.scale (GameObject.Find ("Text1"), Vector3.one, 0.8f).setDelay (0.8f).setEase (LeanTweenType.easeInOutSine);

				LeanTween.value (gameObject, onTweenValue, 1, 0, 2);
			} else {
				var eventName = "level" + SSLevelManager.instance.actualStoryLevel.ToString () + "StoryFailed";
				var parameters = new Dictionary<string, object> () {
					{ "level", SSLevelManager.instance.actualStoryLevel },
					{ "totalCoins", SSGameManager.instance.coins }
				};
				Analytics.CustomEvent (eventName, parameters);
				GameObject.Find ("TopHUD").SetActive (false);
				GameObject.Find ("EndLevelTitle").GetComponent<Text> ().text = "Level Failed";
				LeanTween.scale (GameObject.Find ("EndLevelTitle"), Vector3.one, 0.8f).setEase (LeanTweenType.easeInOutSine);
			}
		}
	}

	public void goToMenu ()
	{
		// Ads follow only a win: the success ad comes first, the neutral ad is the fallback,
		// otherwise the scene changes at once.
		if (SSAdsManager.instance.successReady && playerWon) {
			// One handler on all three outcomes, so whichever fires first moves on.
			AdsorbEvents.adsorbOnSuccessRewardedAdDismissed += loadMenuFromSuccess;
			AdsorbEvents.adsorbOnSuccessRewardedAdFailed += loadMenuFromSuccess;
			AdsorbEvents.adsorbOnSuccessRewardGranted += loadMenuFromSuccess;
			AdsorbAds.ShowSuccessAd ();
		} else if (SSAdsManager.instance.neutralReady && playerWon) {
			AdsorbEvents.adsorbOnNeutralRewardedAdDismissed += loadMenuFromNeutral;
			AdsorbEvents.adsorbOnNeutralRewardedAdFailed += loadMenuFromNeutral;
			AdsorbEvents.adsorbOnNeutralRewardGranted += loadMenuFromNeutral;
			AdsorbAds.ShowNeutralAd ();
		} else {
			// Setting fromGameScreen makes level select show an interstitial when it starts.
			SSLevelManager.instance.fromGameScreen = true;
			// Scene 2 returns to scene 1, any other scene to scene 3.
			if (Application.loadedLevel == 2) {
				Application.LoadLevel (1);
			} else {
				Application.LoadLevel (3);
			}
		}
	}

	public void loadMenuFromNeutral (string tag)
	{
		// Unhooking from all three events first keeps the others from calling this again after the
		// scene has changed.
		AdsorbEvents.adsorbOnNeutralRewardedAdDismissed -= loadMenuFromNeutral;
		AdsorbEvents.adsorbOnNeutralRewardedAdFailed -= loadMenuFromNeutral;
		AdsorbEvents.adsorbOnNeutralRewardGranted -= loadMenuFromNeutral;
		SSLevelManager.instance.fromGameScreen = true;
		if (Application.loadedLevel == 2) {
			Application.LoadLevel (1);
		} else {
			Application.LoadLevel (3);
		}
	}

	public void loadMenuFromSuccess (string tag)
	{
		AdsorbEvents.adsorbOnSuccessRewardedAdDismissed -= loadMenuFromSuccess;
		AdsorbEvents.adsorbOnSuccessRewardedAdFailed -= loadMenuFromSuccess;
		AdsorbEvents.adsorbOnSuccessRewardGranted -= loadMenuFromSuccess;
		SSLevelManager.instance.fromGameScreen = true;
		if (Application.loadedLevel == 2) {
			Application.LoadLevel (1);
		} else {
			Application.LoadLevel (3);
		}
	}
}

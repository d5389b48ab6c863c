/*
 * Handles a successful purchase by saving the removeads flag and suspending ads with -1 hours.
 * Initialise removes the handler before adding it, so repeated calls leave one subscription.
 */
using UnityEngine;
using OnePF;

public class SSPaymentsManager
{
	public static SSPaymentsManager instance = new SSPaymentsManager ();

	public void Initialise ()
	{
		OpenIABEventManager.purchaseSucceededEvent -= OnPurchaseSucceededEvent;
		OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceededEvent;
	}

	public void OnPurchaseSucceededEvent (Purchase purchase)
	{
		PlayerPrefs.SetInt ("removeads", 1);
		AdsorbAds.SuspendAdsForHours (-1);
	}
}

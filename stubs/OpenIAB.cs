// Plain stand-in for the OpenIAB billing plug-in: there is no store here, so every purchase is refused.
using System;

namespace OnePF
{
	public class Purchase
	{
	}

	public static class OpenIAB
	{
		public static void purchaseProduct (string sku, string developerPayload)
		{
			Console.WriteLine ("billing: purchase of " + sku + " refused, no store here");
		}
	}

	public static class OpenIABEventManager
	{
		public static Action<Purchase> purchaseSucceededEvent;
	}
}

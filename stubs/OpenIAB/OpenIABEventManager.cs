// Stand-in for the OpenIAB plugin's OpenIABEventManager: the billing events, raised by the OpenIAB stand-in.
using System;
using OnePF;

public static class OpenIABEventManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent { add { } remove { } }
	public static event Action<Purchase> purchaseSucceededEvent;
	public static event Action<int, string> purchaseFailedEvent;

	internal static void RaiseBillingSupported() { billingSupportedEvent?.Invoke(); }
	internal static void RaisePurchaseSucceeded(Purchase purchase) { purchaseSucceededEvent?.Invoke(purchase); }
	internal static void RaisePurchaseFailed(int code, string error) { purchaseFailedEvent?.Invoke(code, error); }
}

// Stand-in for the OpenIAB plugin's OnePF.OpenIAB: billing is supported, nothing is bought, purchases fail (unpaid)
// unless a test has called SucceedNextPurchase().
namespace OnePF
{
	public static class OpenIAB
	{
		internal static bool succeedNext;

		// Test hook only: the next purchaseProduct succeeds once.
		public static void SucceedNextPurchase() { succeedNext = true; }

		public static void init(Options options) { OpenIABEventManager.RaiseBillingSupported(); }

		public static void mapSku(string sku, string storeName, string storeSku) { }

		// The inventory holds nothing bought.
		public static void queryInventory(string[] skus) { }

		public static void purchaseProduct(string sku, string developerPayload = "")
		{
			if (succeedNext)
			{
				succeedNext = false;
				OpenIABEventManager.RaisePurchaseSucceeded(new Purchase { Sku = sku });
			}
			else
				OpenIABEventManager.RaisePurchaseFailed(1, "Purchase not paid");
		}
	}
}

// Stand-in for the Prime31 Google IAB plugin (Android billing): answers unpaid. init reports billing supported,
// queryInventory returns a GoogleSkuInfo per SKU asked for and no owned purchases, purchaseProduct and
// consumeProduct fail. Tests only: set GoogleIAB.Pays = true to make purchases and consumes succeed (default off;
// a test that sets it resets it). Answers arrive through GoogleIABManager's events on the next frame.
using System.Collections.Generic;

public static class GoogleIAB
{
	/// <summary>Set by tests only: when true, purchases and consumes succeed.</summary>
	public static bool Pays;

	public static void init(string publicKey)
	{
		GoogleIABManager.BillingSupported();
	}

	public static void queryInventory(string[] skus)
	{
		List<GoogleSkuInfo> found = new List<GoogleSkuInfo>();
		foreach (string sku in skus) found.Add(new GoogleSkuInfo(sku));
		GoogleIABManager.QueryInventorySucceeded(new List<GooglePurchase>(), found);
	}

	public static void purchaseProduct(string sku)
	{
		if (Pays) GoogleIABManager.PurchaseSucceeded(new GooglePurchase(sku));
		else GoogleIABManager.PurchaseFailed("Purchase of " + sku + " not paid (billing stand-in)");
	}

	public static void consumeProduct(string sku)
	{
		if (Pays) GoogleIABManager.ConsumeSucceeded(new GooglePurchase(sku));
		else GoogleIABManager.ConsumeFailed("Item " + sku + " not owned (billing stand-in)");
	}

	public static void consumeProducts(string[] skus)
	{
		foreach (string sku in skus) consumeProduct(sku);
	}
}

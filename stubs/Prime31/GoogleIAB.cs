// Stand-in for the Prime31 Google IAB plugin (Android billing): answers unpaid. init reports billing supported,
// queryInventory returns a GoogleSkuInfo per SKU asked for and no owned purchases, purchaseProduct and
// consumeProduct fail. Answers arrive through GoogleIABManager's events on the next frame.
using System.Collections.Generic;

public static class GoogleIAB
{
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
		GoogleIABManager.PurchaseFailed("Purchase of " + sku + " not paid (billing stand-in)");
	}

	public static void consumeProduct(string sku)
	{
		GoogleIABManager.ConsumeFailed("Item " + sku + " not owned (billing stand-in)");
	}

	public static void consumeProducts(string[] skus)
	{
		foreach (string sku in skus) consumeProduct(sku);
	}
}

// Stand-in for the Samsung IAP Unity plugin: answers unpaid. requestProductData returns the items in Items (the
// store's catalogue, empty unless a test fills it), requestPurchasedItems returns no purchases, purchaseProduct
// fails. Tests only: set IAPSamsung.Pays = true to make purchases succeed (default off; a test that sets it
// resets it). Answers arrive through IAPSamsungManager's events on the next frame.
using System.Collections.Generic;

public static class IAPSamsung
{
	/// <summary>Set by tests only: when true, purchases succeed.</summary>
	public static bool Pays;
	/// <summary>The items the store lists (empty: no catalogue here).</summary>
	public static readonly List<IAPSamsungItem> Items = new List<IAPSamsungItem>();

	public static void requestProductData(int mode, string itemType, string itemGroupId, int startNum, int endNum)
	{
		IAPSamsungManager.RetrieveItemInfoSucceeded(new List<IAPSamsungItem>(Items));
	}

	public static void requestPurchasedItems(int mode, string itemGroupId, int startNum, int endNum, string startDate, string endDate)
	{
		IAPSamsungManager.RetrievePurchasedItemInfoSucceeded(new List<IAPSamsungItem>());
	}

	public static void purchaseProduct(int mode, string itemGroupId, string productId)
	{
		if (Pays) IAPSamsungManager.PurchasedItemSucceeded(productId);
		else IAPSamsungManager.PurchasedItemFailed("Purchase of " + productId + " not paid (billing stand-in)");
	}
}

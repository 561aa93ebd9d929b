// Stand-in for the Samsung IAP Unity plugin: answers unpaid. requestProductData returns no items (no store
// catalogue here), requestPurchasedItems returns no purchases, purchaseProduct fails. Answers arrive through
// IAPSamsungManager's events on the next frame.
using System.Collections.Generic;

public static class IAPSamsung
{
	public static void requestProductData(int mode, string itemType, string itemGroupId, int startNum, int endNum)
	{
		IAPSamsungManager.RetrieveItemInfoSucceeded(new List<IAPSamsungItem>());
	}

	public static void requestPurchasedItems(int mode, string itemGroupId, int startNum, int endNum, string startDate, string endDate)
	{
		IAPSamsungManager.RetrievePurchasedItemInfoSucceeded(new List<IAPSamsungItem>());
	}

	public static void purchaseProduct(int mode, string itemGroupId, string productId)
	{
		IAPSamsungManager.PurchasedItemFailed("Purchase of " + productId + " not paid (billing stand-in)");
	}
}

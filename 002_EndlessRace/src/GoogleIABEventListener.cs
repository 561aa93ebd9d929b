/*
 * Connects the Google billing plugin's static events to the GoogleIABAdapter found in the scene.
 * Handlers are attached in OnEnable and removed in OnDisable. The inventory result drives most of
 * the work: owned consumables are consumed, other owned items are recorded as restored, and the
 * returned SKUs are stored on the adapter in the order its Products list defines. A successful
 * purchase reports the product, consumes it when it is consumable, and ends the purchase without
 * error. Failures go through the shared base helpers.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Receives event from Android native plugin side
/// Put this script with your implementation of <see cref="GoogleIABAdapter"/> to scene
/// </summary>
public class GoogleIABEventListener : BaseInAppEventListener {

	GoogleIABAdapter adapter;
	
	protected override IBaseInAppAdapter GetAdapter() {	
		IBaseInAppAdapter retAdapter = adapter;
		if (retAdapter == null) {
			Debug.LogError("[GoogleIABEventListener] adapter is null!!");
		}
		return retAdapter;
	}
	
	// Use this for initialization
	void Awake () {
        // Awake runs before OnEnable, so the adapter is resolved before any plugin event can be
        // received.
        adapter = FindInAppAdapter<GoogleIABAdapter>();
	}

    // recomended to use OnEnable and OnDisable instead of Awake/Destroy
    void OnEnable() {
        // Every subscription here must be mirrored in OnDisable. The base failure helpers are
        // attached directly because they take the plugin's string error.
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += RequestProductDataFailed;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += PurchaseFailed;
        GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
    }

    void OnDisable()
    {
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= RequestProductDataFailed;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= PurchaseFailed;
        GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }
    
    
    #region Billing Event Handlers

    void billingSupportedEvent() {
        // The adapter's PurchaseProduct reads this flag and ignores requests while it is false.
        adapter.IsBillingSupproted = true;
    }

    void billingNotSupportedEvent(string error) {
        Debug.Log("billingNotSupportedEvent: " + error);
        adapter.IsBillingSupproted = false;
    }

    void consumePurchaseSucceededEvent(GooglePurchase purchase) {
        Debug.Log("consumePurchaseSucceededEvent: " + purchase);
    }

    void consumePurchaseFailedEvent(string error) {
        Debug.Log("consumePurchaseFailedEvent: " + error);
    }

    void queryInventorySucceededEvent(List<GooglePurchase> productList, List<GoogleSkuInfo> skus) {
        Debug.Log("queryInventorySucceededEvent. total skus: " + skus.Count);
        Debug.Log("queryInventorySucceededEvent. total purchased prods: " + productList.Count);
        List<string> consumableIds = new List<string>();
        // Owned purchases are split by type. Consumables are collected to be consumed, and
        // everything else is appended to the adapter's restoredIds.
        foreach (GooglePurchase product in productList) {
            if (IsConsumable(product.productId))
                consumableIds.Add(product.productId);
            else
                adapter.restoredIds.Add(product.productId);
        }

        if (consumableIds.Count > 0) {
            Debug.Log("queryInventorySucceededEvent. Consume products: " + consumableIds);
            GoogleIAB.consumeProducts(consumableIds.ToArray());
        }

        // A restore is reported only when at least one non-consumable is owned.
        if (adapter.restoredIds.Count > 0)
            adapter.OnRestoreProductsSuccess(adapter.restoredIds);

        // An empty SKU list is treated as a failed product request and ends the operation with an
        // error.
        if (skus.Count == 0)
        {
            adapter.OnPurchaseError(InAppBillingConfigs.ProductListRequestFailedMsg);
            adapter.OnStopPurchase(true);
        } else {
            adapter.StoreProducts = new List<GoogleSkuInfo>();
            adapter.StoreProducts = ReorderProducts(skus, adapter.Products);
            adapter.OnProductListReceived();
        }  
    }
    
    void purchaseSucceededEvent(GooglePurchase transaction) {
        adapter.OnPurchaseProductSuccess(transaction.productId);
        if (IsConsumable(transaction.productId))
        {
            // A consumable is consumed right after its success has been reported, before the
            // purchase is marked stopped.
            GoogleIAB.consumeProduct(transaction.productId);
        } 
        adapter.OnStopPurchase(false);
    }

    /// <summary>
    /// Keeps only the SKUs whose productId matches a configured storeProductId, ordered like
    /// products. Example: products A and B with SKUs B, C and A give A, B, and C is dropped.
    /// </summary>
    List<GoogleSkuInfo> ReorderProducts(List<GoogleSkuInfo> receivedProducts, List<InAppProduct> products)
    {
        List<GoogleSkuInfo> ret = new List<GoogleSkuInfo>();
        foreach (InAppProduct product in products) {
            foreach (GoogleSkuInfo receivedProduct in receivedProducts) {
                if (product.storeProductId == receivedProduct.productId)
                    ret.Add(receivedProduct);
            }
        }
        return ret;
    }

    #endregion


}

/*
 * Google Play billing adapter that initialises the plugin on Start and sends purchase, product
 * query and restore requests to it. Results come back through GoogleIABEventListener.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// See <seealso cref="BaseInAppAdapter"/> for example
/// </summary>
public class GoogleIABAdapter : BaseInAppAdapter {
    /// <summary>
    /// Set by the listener from the plugin's billing-supported events. While false, PurchaseProduct
    /// silently ignores requests.
    /// </summary>
    public bool IsBillingSupproted { get; set; }
    
    public List<string> restoredIds = new List<string>();
    
    protected override void Start () {
        GoogleIAB.init(PluginConfigs.LICENSE_PUBLIC_KEY);
        base.Start();
	}

    public override void PurchaseProduct(InAppProduct product) {
        if (!IsBillingSupproted)
            return;

        OnStartPurchase(InAppBillingConfigs.StartPurchasingMsg);
        if (StoreProducts != null && StoreProducts.Count > 0)
        {
            DebugExt.Log("preparing to purchase product " + product);
            GoogleIAB.purchaseProduct(product.storeProductId);
        } else {
            // With no product list yet, only the inventory query is issued, and the requested
            // product is not bought in this call.
            RequestProductData();
        }
	}

    public override void RequestProductData() {
		OnStartRequestProductData(InAppBillingConfigs.StartRequestProductData);
		GoogleIAB.queryInventory(ProductsToStoreProdsArray());
	}

    public override void RestorePurchasedProducts() {
		// restoredIds is filled only by an inventory query. The first restore therefore runs one,
		// and later restores report the cached ids directly.
		if (restoredIds.Count == 0)
			RequestProductData();
        else
		    OnRestoreProductsSuccess(restoredIds);
	}

}

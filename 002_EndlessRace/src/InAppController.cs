/*
 * Gives level scripts a single entry point for billing. On enable it picks the Google adapter in
 * the scene, falls back to the stub adapter, and subscribes its handlers to the adapter's events;
 * disabling removes the same handlers. A purchase requested before the product list is loaded is
 * remembered and retried when the list arrives. The virtual handlers only log, and subclasses can
 * override them to drive the UI.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class Used by level scripts to interact with billing
/// </summary>
public class InAppController : MonoBehaviour {

    InAppProduct purchasableProduct;
    BaseInAppAdapter InAppAdapter;
    
    #region Unity methods
    
    void OnEnable() {
        // A GoogleIABAdapter anywhere in the scene takes priority over the stub.
        InAppAdapter = FindObjectOfType(typeof(GoogleIABAdapter)) as BaseInAppAdapter;  //get current in app adapter
        if (InAppAdapter == null) {
            Debug.Log("InAppController: using StubInAppAdapter!");
            InAppAdapter = FindObjectOfType(typeof(StubInAppAdapter)) as BaseInAppAdapter;
        }	
		
		//subscribe to messages from adapters
        InAppAdapter.OnProductListReceivedEvent += OnProductListReceived;
        InAppAdapter.OnPurchaseProductSuccessEvent += OnProductPurchased;
        InAppAdapter.OnRestoreProductsSuccessEvent += OnRestoreProducts;
        InAppAdapter.OnPurchaseErrorEvent += OnPurchaseError;
        InAppAdapter.OnStartPurchaseEvent += OnPurchaseStart;
        InAppAdapter.OnStopPurchaseEvent += OnPurchaseStop;
		InAppAdapter.OnStartRequestProductDataEvent += OnStartRequestProductData;
    }

    void OnDisable()
    {
        InAppAdapter.OnProductListReceivedEvent -= OnProductListReceived;
        InAppAdapter.OnPurchaseProductSuccessEvent -= OnProductPurchased;
        InAppAdapter.OnRestoreProductsSuccessEvent -= OnRestoreProducts;
        InAppAdapter.OnPurchaseErrorEvent -= OnPurchaseError;
        InAppAdapter.OnStartPurchaseEvent -= OnPurchaseStart;
        InAppAdapter.OnStopPurchaseEvent -= OnPurchaseStop;
        InAppAdapter.OnStartRequestProductDataEvent -= OnStartRequestProductData;
    }
    
    #endregion Unity methods
    
    #region InApp Billing Controller Interface
    
    #region Billing Interface
    
    /// <summary>
    /// Purchases the product.
    /// </summary>
    /// <param name="product">Product.</param>
    public void PurchaseProduct(InAppProduct product) {
        // A null StoreProducts means no list has been loaded yet. The product is parked and a
        // fresh request is issued.
        if (InAppAdapter.StoreProducts == null)
        {
            purchasableProduct = product; //to purchase it after products list received
            RequestProductData();
        }
        else
        {
            InAppAdapter.PurchaseProduct(product);
        }
    }
	
	/// <summary>
	/// Requests the product data.
	/// </summary>
	public void RequestProductData() {
        InAppAdapter.RequestProductData();
    }
	
    /// <summary>
    /// Restores the purchased products.
    /// </summary>
    public void RestorePurchasedProducts() {
        // Clearing the pending product stops a product list fetched for the restore from starting
        // an earlier purchase.
        purchasableProduct = null;
        InAppAdapter.RestorePurchasedProducts();
    }

    #endregion Billing Interface
	
	#region Billing Handlers
    
    public void OnProductListReceived() {
        // The pending product goes through PurchaseProduct again and now reaches the adapter,
        // because StoreProducts has been set. The field is kept, so every later list arrival
        // retries it until RestorePurchasedProducts clears it.
        if (purchasableProduct != null)
        {
            PurchaseProduct(purchasableProduct);
        }
    }

    /// <summary>
    /// Raises the purchase start event.
    /// Lock UI or show progress dialog
    /// </summary>
    /// <param name="message">Message.</param>
	public virtual void OnPurchaseStart(string message) {
        Debug.Log("PurchaseStart: " + message);
	}
	
	/// <summary>
	/// Handle successful product purchase.
	/// </summary>
	/// <param name="id">Product identifier.</param>
	public virtual void OnProductPurchased(string id) {
        Debug.Log("TODO: Process successful purchase. Purchased product: " + id);
	}
	
	/// <summary>
	/// Raises a purchase or request product data error.
	/// Show error in UI for user
	/// </summary>
	/// <param name="message">Error message.</param>
	public virtual void OnPurchaseError(string message) {
        Debug.Log("PurchaseError: " + message);
	}
	
	/// <summary>
	/// Raises the purchase stop event.
	/// Unlock UI or hide progress bar
	/// </summary>
	/// <param name="IsError">Is error.</param>
	public virtual void OnPurchaseStop(bool IsError) {
        Debug.Log("PurchaseStop");
	}
	
	/// <summary>
	/// Raises the restore products event.
	/// </summary>
	/// <param name="productIds">Product identifiers.</param>
	public virtual void OnRestoreProducts(List<string> productIds) {
        // Each restored id is logged on its own line.
        foreach (string s in productIds) {
            Debug.Log("Restored products: " + s);
        }
	}
    
    public virtual void OnStartRequestProductData(string message) {
        Debug.Log("Start request product data: " + message);
    }
    
    #endregion Billing Handlers
    #endregion InApp Controller Interface
}

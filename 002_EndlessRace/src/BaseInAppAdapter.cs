/*
 * Serves as the shared base for in-app purchase adapters. It loads the product catalogue from
 * Configs in Start and declares request, purchase and restore operations for store-specific
 * subclasses to supply. It also exposes one event per purchase stage. Subclasses report progress
 * through the public On* methods, which forward to whatever listeners are attached.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BaseInAppAdapter : MonoBehaviour, IBaseInAppAdapter{
	
	
	
	public List<InAppProduct> Products { get; set; } // общий спиоск продуктов  
	
	public List<GoogleSkuInfo> StoreProducts { get; set; } // реквестированные продукты 

	
	protected virtual void Start()
	{
		// Products holds the same List instance as the config, not a copy, so it stays null until
		// Start runs and anything that reads it earlier fails.
		Products = Configs.Current.products;//Закинет рекдактированные в превьюере продукты  
		if (Products.Count == 0)
		{
			Debug.Log("TODO: Add product identifiers in Configs");
		}
	}

	/// <summary>
	/// The base version always throws MissingMemberException, so a working store adapter has to
	/// override this, as well as PurchaseProduct and RestorePurchasedProducts.
	/// </summary>
	public virtual void RequestProductData ()
	{
		//RequestProductData
		throw new MissingMemberException();
	}
	
	public virtual void PurchaseProduct (InAppProduct product) 
	{
		//PurchaseProduct
		throw new MissingMemberException();
	}

	
	public virtual void RestorePurchasedProducts ()
	{
		//RestorePurchasedProducts
		throw new MissingMemberException();
	}

	/// <summary>
	/// Builds the store identifiers in the same order as Products, for example two products give a
	/// two-element array, and an empty list gives an empty array.
	/// </summary>
	protected string[] ProductsToStoreProdsArray ()
	{
		
		string[] storeProdsArray =  new string[Products.Count];
		
		for (int i = 0; i < Products.Count; i++)
		{
			storeProdsArray[i] = Products[i].storeProductId;
		}
		return storeProdsArray;
	}
	//Events ------------------------------

	public delegate void OnStartPurchaseDelegate(string message);
	public delegate void OnPurchaseProductSuccessDelegate(string id);
	public delegate void OnStopPurchaseDelegate(bool IsError);
	public delegate void OnPurchaseErrorDelegate(string error);
	public delegate void OnRestoreErrorDelegate(string error);
	public delegate void OnProductListReceivedDelegate();
	public delegate void OnRestoreProductsSuccessDelegate(List<String> productIds);
	public delegate void OnStartRequestProductDataDelegate(string message);
		
	public event OnStartPurchaseDelegate OnStartPurchaseEvent;
	public event OnPurchaseProductSuccessDelegate OnPurchaseProductSuccessEvent;
	public event OnStopPurchaseDelegate OnStopPurchaseEvent;
	public event OnPurchaseErrorDelegate OnPurchaseErrorEvent;
	public event OnRestoreErrorDelegate OnRestoreErrorEvent;
	public event OnProductListReceivedDelegate OnProductListReceivedEvent;
	public event OnRestoreProductsSuccessDelegate OnRestoreProductsSuccessEvent;
	public event OnStartRequestProductDataDelegate OnStartRequestProductDataEvent;
	
	/// <summary>
	/// Each raiser checks for null first because an event with no subscribers is null, and invoking
	/// it would throw.
	/// </summary>
	public void OnProductListReceived()
	{
		if (OnProductListReceivedEvent != null)
		{
			OnProductListReceivedEvent();
		}
	}
	
	public void OnStartRequestProductData (string message)
	{
		if (OnStartRequestProductDataEvent != null)
		{
			OnStartRequestProductDataEvent(message);
		}
	}
	
	public void OnStartPurchase(string message)
	{
		if (OnStartPurchaseEvent != null)
		{
			OnStartPurchaseEvent(message);
		}
	}
	
	public void OnStopPurchase(bool IsError)
	{
		if (OnStopPurchaseEvent != null)
		{
			OnStopPurchaseEvent(IsError);
		}
	}
	
	public void OnPurchaseError(string error)
	{
		if (OnPurchaseErrorEvent != null)
		{
			OnPurchaseErrorEvent(error);
		}
	}
	
	public void OnPurchaseProductSuccess(string id)
	{
		if (OnPurchaseProductSuccessEvent != null)
		{
			OnPurchaseProductSuccessEvent(id);
		}
	}
	
	public void OnRestoreProductsSuccess(List<String> productIds)
	{
		if (OnRestoreProductsSuccessEvent != null)
		{
			OnRestoreProductsSuccessEvent(productIds);
		}
	}
	
	public void OnRestoreError(string error)
	{
		if (OnRestoreErrorEvent != null)
		{
			OnRestoreErrorEvent(error);
		}
	}
}

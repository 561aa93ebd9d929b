/*
 * Base for components that receive native store callbacks and turn them into calls on an in-app
 * adapter. Subclasses override GetAdapter to supply their adapter, usually located once with
 * FindInAppAdapter. The shared helpers then read that adapter's product list or report failures to
 * it. Every failure helper keeps the same order: a fixed user-facing message goes to the adapter
 * first, the raw store error is only logged, and the adapter is then told the operation stopped
 * with an error.
 */
using UnityEngine;

/// <summary>
/// Base class for in-app event receiver
/// </summary>
/// <see cref="GoogleIABEventListener"/>
/// <see cref="SamsungIAPEventListener"/>
/// <see cref="StoreKitEventListener"/>
public abstract class BaseInAppEventListener : MonoBehaviour {

	/// <summary>
	/// Gets the in-app billing adapter.
	/// </summary>
	/// <returns>Billing adapter</returns>
	protected virtual IBaseInAppAdapter GetAdapter() {
        // The base version always throws, so every concrete listener must override this before any
        // helper below is called.
        throw new System.MissingMemberException();
	}

	/// <summary>
	/// Finds the in-app adapter of the given type in the scene.
	/// </summary>
	/// <returns>Found adapter or null</returns>
	protected T FindInAppAdapter<T>() where T : class, new() {
		// Searches the loaded scene for an object of type T. When none exists, the error is logged
		// and null is returned, and the caller has to cope with it.
		T foundAdapter = FindObjectOfType(typeof(T)) as T;
		if (foundAdapter == null) {
			Debug.LogError("Place " + typeof(T) + "  to scene ");
		}
		return foundAdapter;
	}
	
	/// <summary>
	/// Checks if product is consumable
	/// </summary>
	/// <returns><c>true</c>, if product is consumable</returns>
	/// <param name="productId">Product identifier.</param>
	public bool IsConsumable(string productId) {
		bool isConsumable = false;
		// Matching uses storeProductId, the store-side identifier, not productId. An id missing
		// from the adapter's Products list counts as not consumable.
		foreach (InAppProduct product in GetAdapter().Products) {
			if (product.storeProductId == productId &&
				product.Type == InAppProduct.IAPType.Consumable) {
				isConsumable = true;
				break;
			}
		}
		return isConsumable;
	}

	/// <summary>
	/// Raises the purchase failed event.
	/// </summary>
	/// <param name="error">Error string.</param>
	/// <see cref="OnStopPurchase"/>
	protected void PurchaseFailed(string error) {
		Debug.Log("====> Adapter is: " + GetAdapter());
        // The user-facing message comes from InAppBillingConfigs, not from the raw error text.
        GetAdapter().OnPurchaseError(InAppBillingConfigs.PurchaseFailedMsg);
		Debug.Log("PurchaseFailed: " + error);
        // Passing true marks the stop as caused by an error.
        GetAdapter().OnStopPurchase(true);
	}
	
	/// <summary>
	/// Raises the request product data failed event.
	/// </summary>
	/// <param name="error">Error string.</param>
	/// <see cref="OnStopPurchase"/>
	protected void RequestProductDataFailed(string error) {
        GetAdapter().OnPurchaseError(InAppBillingConfigs.ProductListRequestFailedMsg);
		Debug.Log("RequestProductDataFailed: " + error);
        GetAdapter().OnStopPurchase(true);
	}
	
	/// <summary>
	/// Raises the restore purchased products failed event.
	/// </summary>
	/// <param name="error">Error string.</param>
	/// <see cref="OnStopPurchase"/>
	protected void RestoreProductsFailed(string error) {
        GetAdapter().OnRestoreError(InAppBillingConfigs.RestoreFailedMsg);
		Debug.Log("restoreTransactionsFailed: " + error);
        GetAdapter().OnStopPurchase(true);
	}


}

/*
 * Supplies the user-facing billing messages from one place. Each property passes its literal text
 * through Localize, which returns the input unchanged.
 */
using UnityEngine;

/// <summary>
/// Messages shown to the user during billing operations
/// </summary>
public static class InAppBillingConfigs {

    public static string Localize(string text) {
        return text;
    }

    public static string StartPurchasingMsg {
        get { return Localize("Please wait while we process your payment"); }
    }

    public static string ProductListRequestFailedMsg {
        get { return Localize("Product list request failed"); }
    }

    public static string PurchaseFailedMsg {
        get { return Localize("Purchase failed"); }
    }

    public static string RestoreFailedMsg {
        get { return Localize("Restore failed"); }
    }

    public static string StartRequestProductData {
        get { return Localize("Reqeust products from store"); }
    }
}

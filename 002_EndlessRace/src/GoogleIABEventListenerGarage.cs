/*
 * Connects Google in-app billing events to the garage UI. OnEnable subscribes the handlers to
 * GoogleIABManager events, and OnDisable removes the same set. Inventory results restore owned
 * unlocks, consume money packs, and fill the purchase screen with store items in the screen's own
 * order. Purchase results grant the bought item, record it in the settings model and show a
 * success dialog that closes itself. The car meta info and root garage come from the garage view
 * model found at Start.
 */
using EndlessRace.Contexts;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class GoogleIABEventListenerGarage : MonoBehaviour {
    public ViewModelGarage ViewModel;
    private EndlessRace.Garage.GUI.RootGarage rootGarage;
    /// <summary>
    /// Seconds the success dialog stays visible before it is hidden.
    /// </summary>
    public float WaitTimeBeforeCloseInfoDialog = 3;

    void Start() {
        InitViewModel();
        rootGarage = ViewModel.RootGarage;
    }

    /// <summary>
    /// Reset runs in the editor, so the ViewModel field is filled in when the component is first
    /// added or reset.
    /// </summary>
    void Reset() {
        InitViewModel();
    }

    void InitViewModel() {
        if(ViewModel == null) {
            ViewModel = FindObjectOfType(typeof(ViewModelGarage)) as ViewModelGarage;
        }
    }

    void OnEnable() {
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
    }

    void OnDisable() {
        // Every handler added in OnEnable is removed here, so a disabled listener receives no
        // further callbacks.
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }

    void billingSupportedEvent() {
        Debug.Log("billingSupportedEvent");
        rootGarage.PurchaseUI.IsBillingSupproted = true;
    }


    void billingNotSupportedEvent(string error) {
        Debug.Log("billingNotSupportedEvent: " + error);
        rootGarage.PurchaseUI.IsBillingSupproted = false;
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

        List<string> consumableProductList = new List<string>();

        // Owned products are replayed: ids with digits are queued for consumption, and the double
        // money, all cars and gold skins ids reapply their unlocks.
        foreach (GooglePurchase product in productList) {
            bool eventRaised = false;
            if (IsProductIdContainsDigits(product.productId)) {
                consumableProductList.Add(product.productId);
            }

            if (product.productId == PurchaseContext.DoubleMoney) {
                ViewModel.RootGarage.ModelSettings.DoubleMoney = true;
                eventRaised = true;
            }
            if (product.productId == PurchaseContext.BuyAllCarsProdId) {
                ViewModel.RootGarage.PlayerCarUI.BuyAllCars();
                eventRaised = true;
            }
            if(product.productId == PurchaseContext.BuyGoldSkinsProdId) {
                ViewModel.RootGarage.ModelSettings.UnlockGoldCars();
                eventRaised = true;
            }

            if(eventRaised) {
                // The restored dialog is started once for each restored product, not once for the
                // whole list.
                StartCoroutine(ShowSuccessInfoDialog("Purchases successfuly have been restored"));
            }
        }

        if(consumableProductList.Count > 0) {
            Debug.Log("queryInventorySucceededEvent. Consume products: " + consumableProductList);
            // All digit-bearing owned products are consumed in one call, so they can be bought
            // again.
            GoogleIAB.consumeProducts(consumableProductList.ToArray());
        }

        // An empty sku list is treated as a failed product load: an error is shown, the purchase
        // screen and screenshot are removed, and touches are enabled again.
        if(skus.Count == 0) {
            rootGarage.InfoDialogUI.Show("Error: couldn't load products",
                Localization.Localize("Couldn't get products list from server.\nPossible reason: no internet connection"),
                "OK");
            rootGarage.PurchaseUI.Hide();
            rootGarage.ScreenshotUI.RemoveScreenshot();
            rootGarage.TouchControllerUI.EnableTouches();
        } else {
            string[] productIdentifiers = rootGarage.PurchaseUI.productIdentifiers;
            rootGarage.PurchaseUI.Products = new List<object>();
            // Products is rebuilt in the order of productIdentifiers, and each matched sku is
            // removed from the working list before the purchase screen is opened.
            for(int i = 0; i < productIdentifiers.Length; i++) {
                for(int j = 0; j < skus.Count; j++) {
                    if(productIdentifiers[i] == skus[j].productId) {
                        rootGarage.PurchaseUI.Products.Add(skus[j]);
                        skus.RemoveAt(j);
                    }
                }
            }
            rootGarage.PurchaseUI.Purchase();
        }
    }

    void queryInventoryFailedEvent(string error) {
        rootGarage.InfoDialogUI.Show("Warning: purchase failed",
            Localization.Localize("Purchase failed.\nPossible reason: no internet connection"),
            "OK");
        Debug.Log("purchase failed with error: " + error);
        // Only the processing dialog is hidden; the purchase screen stays as it is.
        rootGarage.ProcessingDialogUI.Hide();
    }

    void purchaseSucceededEvent(GooglePurchase transaction) {
        Debug.Log("==> purchaseSucceededEvent " + transaction.productId.ToString());
        string message = string.Empty;

        // Named product ids are checked before the digit test, so a named id that contains digits
        // is handled by its own branch.
        if(transaction.productId == PurchaseContext.BuyAllCarsProdId) {
            ViewModel.RootGarage.PlayerCarUI.BuyAllCars();
            message = Localization.Localize("BOUGHT_ALL_CARS");
        } 
        else if(transaction.productId == PurchaseContext.Recovery) {
            ViewModelGarage.Instance.RootGarage.ModelSettings.RecoveryCount += Configs.RecoveryCount;
            message = Localization.Localize("BOUGHT_5_RECOVERY");
        }
        else if(transaction.productId == PurchaseContext.DoubleMoney) {
            ViewModelGarage.Instance.RootGarage.ModelSettings.DoubleMoney = true;
            message = Localization.Localize("BOUGHT_2x_MONEY");
        }
        else if(transaction.productId == PurchaseContext.Magnet) {
            ViewModelGarage.Instance.RootGarage.ModelSettings.IsMagnet = true;
            ViewModelGarage.Instance.RootGarage.ModelSettings.MagnetCount += Configs.MagnetsCount;
            message = Localization.Localize("BOUGHT_10_MAGNET");            
        }
        else if(transaction.productId == PurchaseContext.BuyGoldSkinsProdId) {
            ViewModel.RootGarage.ModelSettings.UnlockGoldCars();
            message = Localization.Localize("BOUGHT_GOLD_SKINS");
        }
        else if(transaction.productId == PurchaseContext.Lottery) {
            ViewModelGarage.Instance.RootGarage.ModelSettings.LotteryCount += Configs.LotteryCount;
            message = Localization.Localize("BOUGHT_LOTTERY");
        } else if(IsProductIdContainsDigits(transaction.productId)) {
            // The money amount is the first run of digits in the product id, added to Money. The
            // product is consumed at once so the pack can be bought again.
            int cash = int.Parse(Regex.Match(transaction.productId, @"\d+").Value);
            rootGarage.ModelSettings.Money += cash;
            GoogleIAB.consumeProduct(transaction.productId);
            // The amount is formatted with spaces between digit groups.
            message = "Enrolled " + cash.ToString("## ### ###") + " $";
        }

        // Every purchased id is recorded, even one that matches no branch; in that case the
        // message stays empty, so the dialog opens with an empty body.
        ViewModelGarage.Instance.RootGarage.ModelSettings.ItemPurchased(transaction.productId);
        rootGarage.InfoDialogUI.Hide();
        StartCoroutine(ShowSuccessInfoDialog(message));
    }

    bool IsProductIdContainsDigits(string prodId) {
        // True if the id contains at least one digit anywhere, which is what marks a product as a
        // consumable money pack.
        return Regex.IsMatch(prodId, @"\d+");
    }

    IEnumerator ShowSuccessInfoDialog(string successMsg) {
        // Waits half a second, shows the dialog, then hides it after WaitTimeBeforeCloseInfoDialog
        // seconds (3 by default).
        yield return new WaitForSeconds(0.5f);
        rootGarage.InfoDialogUI.Show("Transaction success", successMsg, "OK");
        yield return new WaitForSeconds(WaitTimeBeforeCloseInfoDialog);
        rootGarage.InfoDialogUI.Hide();
    }

    void purchaseFailedEvent(string error) {
        rootGarage.InfoDialogUI.Show("Warning: purchase cancelled",
            Localization.Localize("Purchase cancelled"),
            "OK");
        Debug.Log("purchase cancelled with error: " + error);
        rootGarage.ProcessingDialogUI.Hide();
    }

}

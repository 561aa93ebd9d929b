/*
 * Bridges Samsung in-app purchase events into the garage UI. While the component is enabled, it
 * listens to IAPSamsungManager's static events. A product list response fills PurchaseUI.Products
 * in productIdentifiers order and then starts the purchase. A successful purchase grants its
 * reward and shows a timed success dialog, a restore reapplies the permanent unlocks, and any
 * failure shows a cancellation dialog. Product identifiers are translated through
 * PurchaseUI.samsungProductIds, which maps game identifiers to store identifiers, and handlers
 * reach the garage through both the ViewModel field and ViewModelGarage.Instance.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SamsungIAPEventListenerGarage : MonoBehaviour {
    /// <summary>
    /// Scratch text for the latest logged event message; each handler overwrites it before logging.
    /// </summary>
    string log;
    string note;

	public ViewModelGarage ViewModel;

    /// <summary>
    /// Seconds the success dialog stays up before ShowSuccessInfoDialog hides it; the dialog itself
    /// appears after a fixed half-second delay.
    /// </summary>
    public float WaitTimeBeforeCloseInfoDialog = 3f;

    void Start() {
        InitViewModel();
    }

    void Reset() {
        InitViewModel();
    }

    /// <summary>
    /// Runs from Start at runtime and from Reset in the editor; it keeps an inspector-assigned view
    /// model and otherwise looks up the first ViewModelGarage in the scene.
    /// </summary>
    void InitViewModel() {
        // Init View Model
        if (ViewModel == null) {
            ViewModel = FindObjectOfType(typeof(ViewModelGarage)) as ViewModelGarage;
        }
    }

    /// <summary>
    /// Subscriptions are paired with OnDisable so the static manager events stop calling this
    /// component once it is disabled or destroyed.
    /// </summary>
    void OnEnable() {
        IAPSamsungManager.retrieveItemInfoSuccessEvent += retrieveItemInfoSuccessEvent;
        IAPSamsungManager.retrieveItemInfoFailureEvent += retrieveItemInfoFailureEvent;
        IAPSamsungManager.retrievePurchasedItemInfoSuccessEvent += retrievePurchasedItemInfoSuccessEvent;
        IAPSamsungManager.purchasedItemSuccessEvent += purchasedItemSuccessEvent;
        IAPSamsungManager.retrievePurchasedItemInfoFailureEvent += retrievePurchasedItemInfoFailureEvent;
        IAPSamsungManager.purchasedItemFailureEvent += purchasedItemFailureEvent;
    }

    void OnDisable() {
        IAPSamsungManager.retrieveItemInfoSuccessEvent -= retrieveItemInfoSuccessEvent;
        IAPSamsungManager.retrieveItemInfoFailureEvent -= retrieveItemInfoFailureEvent;
        IAPSamsungManager.retrievePurchasedItemInfoSuccessEvent -= retrievePurchasedItemInfoSuccessEvent;
        IAPSamsungManager.retrievePurchasedItemInfoFailureEvent -= retrievePurchasedItemInfoFailureEvent;
        IAPSamsungManager.purchasedItemSuccessEvent -= purchasedItemSuccessEvent;
        IAPSamsungManager.purchasedItemFailureEvent -= purchasedItemFailureEvent;
    }

    public void retrieveItemInfoSuccessEvent(List<IAPSamsungItem> ItemList) {
        log = "retrieveItemInfoSuccess. Total products received: " + ItemList.Count;
        Debug.Log(log);
        // An empty list is treated as a connection failure: the error dialog is shown and the
        // purchase screen is closed without purchasing.
        if (ItemList.Count == 0) {
            // Show error dialog
            ViewModelGarage.Instance.RootGarage.InfoDialogUI.Show("Error: couldn't load products",
                    Localization.Localize("Couldn't get products list from server.\n" +
                    "Possible reason: no internet connection"), "OK");
            ViewModelGarage.Instance.RootGarage.PurchaseUI.Hide();
        } else {
            string[] targetIds = ViewModelGarage.Instance.RootGarage.PurchaseUI.productIdentifiers;
            Dictionary<string, string> samsungProductIds = ViewModelGarage.Instance.RootGarage.PurchaseUI.samsungProductIds;
            ViewModelGarage.Instance.RootGarage.PurchaseUI.Products = new List<object>();
            // The outer loop runs over the wanted identifiers, so Products follows
            // productIdentifiers order rather than the server's order; every wanted identifier
            // must be a key of samsungProductIds, because the dictionary indexer throws for a
            // missing key.
            for (int i = 0; i < targetIds.Length; i++) {
                for (int j = 0; j < ItemList.Count; j++) {
                    if (samsungProductIds[targetIds[i]] == ItemList[j].ProductID) {
                        ViewModelGarage.Instance.RootGarage.PurchaseUI.Products.Add(ItemList[j]);
                        ItemList.RemoveAt(j);
                    }
                }
            }

            // Start purchase products.
            ViewModelGarage.Instance.RootGarage.PurchaseUI.Purchase();
        }
    }

    void DebugSamsungItem(IAPSamsungItem item) {
        string info = String.Empty;
        info += "\n########################";
        info += "\nItemID: " + item.ProductID;
        info += "\nItemName: " + item.Name;
        info += "\nItemDescription: " + item.Description;
        info += "\nItemPrice: " + item.Price;

        Debug.Log(info);
    }

	public void purchasedItemSuccessEvent(string ProductID) {
        Debug.Log("purchasedItemSuccessEvent: " + ProductID);
        string msg = string.Empty;
        Dictionary<string, string> samsungProductIds = ViewModel.RootGarage.PurchaseUI.samsungProductIds;
        // Each branch compares the received store identifier with the one mapped from a
        // PurchaseContext constant; the first match decides the reward.
        if (ProductID == samsungProductIds[EndlessRace.Contexts.PurchaseContext.BuyAllCarsProdId]) {
            ViewModel.RootGarage.PlayerCarUI.BuyAllCars();
            msg = Localization.Localize("BOUGHT_ALL_CARS");
        } else if (ProductID == samsungProductIds[EndlessRace.Contexts.PurchaseContext.Recovery]) {
            ViewModelGarage.Instance.RootGarage.ModelSettings.RecoveryCount += Configs.RecoveryCount;
            msg = Localization.Localize("BOUGHT_5_RECOVERY");
        } else if (ProductID == samsungProductIds[EndlessRace.Contexts.PurchaseContext.DoubleMoney]) {
            ViewModelGarage.Instance.RootGarage.ModelSettings.DoubleMoney = true;
            msg = Localization.Localize("BOUGHT_2x_MONEY");
        } else if (ProductID == samsungProductIds[EndlessRace.Contexts.PurchaseContext.Magnet]) {
            ViewModelGarage.Instance.RootGarage.ModelSettings.IsMagnet = true;
            ViewModelGarage.Instance.RootGarage.ModelSettings.MagnetCount += Configs.MagnetsCount;
            msg = Localization.Localize("BOUGHT_10_MAGNET");
        } else {
            // Any other product is treated as a money pack: the first entry whose store identifier
            // matches and whose game key contains digits supplies the amount, so a key such as
            // Money50000 adds 50000 to Money; with no such entry, no reward is given and msg stays
            // empty.
            foreach(KeyValuePair<string, string> kp in samsungProductIds) {
                if (kp.Value == ProductID &&
                    System.Text.RegularExpressions.Regex.IsMatch(kp.Key, @"\d+")) {
                    int money = int.Parse(System.Text.RegularExpressions.Regex.Match(kp.Key, @"\d+").Value);
                    ViewModelGarage.Instance.RootGarage.ModelSettings.Money += money;
                    msg = "Enrolled " + money.ToString("## ### ###") + " $";
                    break;
                }
            }
        }

        // Runs for every successful purchase, including one that matched no branch.
        ViewModelGarage.Instance.RootGarage.ModelSettings.ItemPurchased(ProductID);

        // Closes any open info dialog so the coroutine can show the result half a second later.
        ViewModelGarage.Instance.RootGarage.InfoDialogUI.Hide();

        StartCoroutine(this.ShowSuccessInfoDialog(msg));
    }

    IEnumerator ShowSuccessInfoDialog(string successMsg) {
        yield return new WaitForSeconds(0.5f);
        ViewModelGarage.Instance.RootGarage.InfoDialogUI.Show("Transaction success", successMsg, "OK");
        yield return new WaitForSeconds(WaitTimeBeforeCloseInfoDialog);
        ViewModelGarage.Instance.RootGarage.InfoDialogUI.Hide();
    }

    /// <summary>
    /// Only the permanent unlocks, all cars and double money, are reapplied; counted rewards such
    /// as recoveries, magnets and money are not restored, and the success dialog is shown even for
    /// an empty list.
    /// </summary>
    public void retrievePurchasedItemInfoSuccessEvent(List<IAPSamsungItem> PurchasedItemList) {
        log = "retrievePurchasedItemInfoSuccessEvent: " + PurchasedItemList.Count;

        foreach (IAPSamsungItem item in PurchasedItemList) {
            if (item.ProductID == ViewModel.RootGarage.PurchaseUI.samsungProductIds[EndlessRace.Contexts.PurchaseContext.BuyAllCarsProdId]) {
                ViewModel.RootGarage.PlayerCarUI.BuyAllCars();
            }
            if (item.ProductID == ViewModel.RootGarage.PurchaseUI.samsungProductIds[EndlessRace.Contexts.PurchaseContext.DoubleMoney]) {
                ViewModel.RootGarage.ModelSettings.DoubleMoney = true;
            }
        }

        StartCoroutine(this.ShowSuccessInfoDialog("Purchases successfuly have been restored"));

        Debug.Log(log);
    }

    public void retrieveItemInfoFailureEvent(string Error) {
        log = "retrieveItemInfoFailure: " + Error;
        Debug.Log(log);
        showPurchaseCanceledDialog(Error);
    }

    public void retrievePurchasedItemInfoFailureEvent(String Error) {
        log = "retrievePurchasedItemInfoFailureEvent: " + Error;
        Debug.Log(log);
        showPurchaseCanceledDialog(Error);
        
        // Set after showPurchaseCanceledDialog so this text replaces the body that call just
        // showed.
        ViewModel.RootGarage.InfoDialogUI.Text = "Restore purchases failed";
    }

    public void purchasedItemFailureEvent(string Error) {
        log = "purchasedItemFailureEvent: " + Error;
        Debug.Log(log);
        showPurchaseCanceledDialog(Error);
    }

    /// <summary>
    /// Shared by all three failure handlers; it also hides the processing dialog, so that dialog is
    /// closed whatever failed.
    /// </summary>
    void showPurchaseCanceledDialog(string error) {
        // Show error dialog
        ViewModel.RootGarage.InfoDialogUI.Show("Warning: purchase cancelled", Localization.Localize("Purchase cancelled"), "OK");
        ViewModel.RootGarage.ProcessingDialogUI.Hide();
    }
}

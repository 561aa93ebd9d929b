/*
 * Drives the in-game shop panel and hands purchases to the Google or Samsung billing plugins.
 * FillTableItems builds the visible rows, and picking a row calls StartPurchaseProcess. That
 * method either asks the store for product data when Products is empty or goes straight to
 * Purchase. Purchase buys Products[_productIndex] through the plugin whose entry type it finds
 * there. Products is cleared on Hide, and the static IsRestoringProducts flag lets a restore query
 * reach Purchase without buying anything.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using EndlessRace.Garage.GUI;

namespace EndlessRace.Contexts
{
    public class PurchaseContext : BaseVisibilityContext
    {
        #region PURCHASE
        /// <summary>
        /// Store product identifiers; their order in productIdentifiers below is what the rows'
        /// ProductIdx values refer to.
        /// </summary>
        public static readonly string BuyAllCarsProdId = "musclerun.buyallcars";
        public static readonly string MuscleMoney90000 = "musclerun.money.90000";
        public static readonly string MuscleMoney200000 = "musclerun.money.200000";
        public static readonly string MuscleMoney400000 = "musclerun.money.400000";
        public static readonly string MuscleMoney900000 = "musclerun.money.900000";
        public static readonly string MuscleMoney2000000 = "musclerun.money.2000000";
        public static readonly string DoubleMoney = "musclerun.doublemoney";
        public static readonly string Recovery = "musclerun.recovery5";
        public static readonly string Magnet = "musclerun.magnet";
        public static readonly string BuyGoldSkinsProdId = "musclerun.buygoldskins";
        public static readonly string Lottery = "musclerun.lottery5";

        /// <summary>
        /// Sent whole to GoogleIAB.queryInventory. Positions run from 0 for BuyAllCarsProdId to 10
        /// for Lottery, so 7 is Recovery and 9 is BuyGoldSkinsProdId.
        /// </summary>
        public readonly string[] productIdentifiers =
            new string[]{BuyAllCarsProdId
                         ,MuscleMoney90000
                         ,MuscleMoney200000
                         ,MuscleMoney400000
                         ,MuscleMoney900000
                         ,MuscleMoney2000000
                         ,DoubleMoney
                         ,Recovery
                         ,Magnet
                         ,BuyGoldSkinsProdId
                         ,Lottery
        };


        /// <summary>
        /// Maps store identifiers to Samsung item ids; it has entries for nine identifiers, with
        /// none for BuyGoldSkinsProdId or Lottery.
        /// </summary>
        public readonly Dictionary<string, string> samsungProductIds = new Dictionary<string, string>{
                                 {BuyAllCarsProdId,"000001007277"}
                                ,{MuscleMoney90000,"000001007278"}
                                ,{MuscleMoney200000,"000001007279"}
                                ,{MuscleMoney400000,"000001007280"}
                                ,{MuscleMoney900000,"000001007281"}
                                ,{MuscleMoney2000000,"000001007282"}
                                ,{DoubleMoney,"000001007283"}
                                ,{Recovery,"000001007285"}
                                ,{Magnet,"000001007284"}
        };

        /// <summary>
        /// Gates the Google Play inventory queries in RestoreNonConsumbleProducts and
        /// StartPurchaseProcess.
        /// </summary>
        public bool IsBillingSupproted
        {
            get;
            set;
        }
        #endregion PURCHASE

        #region CONFIG
        private readonly EZData.Collection<PurchaseTableItem> _privateTable = new EZData.Collection<PurchaseTableItem>();
        public EZData.Collection<PurchaseTableItem> Table{
            get{
                return _privateTable;
            }
        }

        private void OnPurchaseItemSelected()
        {
            // A null selection is ignored, so only a real row logs its description and starts a
            // purchase.
            if(Table.SelectedItem != null)
            {
                _root.ModelSettings.ButtonClickLogged("Purchase item: " + Table.SelectedItem.Description);
                StartPurchaseProcess(Table.SelectedItem.ProductIdx);
            }
        }
        #endregion CONFIG

        #region products
        /// <summary>
        /// Entries that Purchase expects to be GoogleSkuInfo or IAPSamsungItem objects; null makes
        /// StartPurchaseProcess query the store again, and Hide resets it to null.
        /// </summary>
        public List<object> Products
        {
            get;
            set;
        }
        #endregion

        private RootGarage _root;
        public PurchaseContext(RootGarage root)
        {
            // The selection handler is attached only after this first fill, so selection changes
            // during this fill reach no handler.
            FillTableItems();
            _root = root;

            Table.OnSelectionChange +=OnPurchaseItemSelected;
            // Initializes the Google billing plugin with the license key before any query or
            // purchase can start from this context.
            GoogleIAB.init(PluginConfigs.LICENSE_PUBLIC_KEY);
        }

        public override void Show ()
        {
            _root.ModelSettings.ButtonClickLogged("Shop");
            // Scrolls back to the top each time, and the rows are rebuilt so the localized
            // Recovery text and Configs.RecoveryCount are current.
            UIPurchaseController.Instance.ScrollTo(0);
            FillTableItems();
            base.Show ();
        }

        private void FillTableItems()
        {
            // Clearing first means repeated calls from Show leave seven rows rather than adding
            // duplicates.
            Table.Clear();
            // ProductIdx is the product's position in productIdentifiers, here 7 for Recovery;
            // Purchase uses it as the index into Products.
            Table.Add(new PurchaseTableItem
            {
                Name = "IAP_Pack8", //Unit pack 8
                Price = "0.99",
                ProductIdx = 7,
                Description = Localization.Localize("RECOVERY") + " X" + Configs.RecoveryCount,
                Icon = "lottery_recovery",
                BackColor = new Color(78f/255f,174f/255f,1f)
            });

            Table.Add(new PurchaseTableItem{
                Name = "IAP_Pack7", //Unit pack 7
                Price = "0.99",
                Description = "Double money",
                ProductIdx = 6,
                Icon="lottery_doublemoney",
                BackColor = new Color(83f/255f,153f/255f,0f)
            });

            Table.Add(new PurchaseTableItem{
                Name = "IAP_Pack1", //Unit pack 1
                Price = "2.99",
                Description = "Gold Paint",
                ProductIdx = 9,
                Icon="lottery_goldcar",
                BackColor = new Color(235/255f,184/255f,46/255f)
            });

            // Money packs carry PurchaseMoney instead of a Description.
            Table.Add(new PurchaseTableItem{
                Name = "IAP_Pack3", //Unit pack 3
                Price = "0.99",
                PurchaseMoney = 200000,
                ProductIdx = 2,
                Icon="lottery_dollar",
                BackColor = new Color(46/255f,235/255f,227/255f)
            });


            Table.Add(new PurchaseTableItem{
                Name = "IAP_Pack4", //Unit pack 4
                Price = "1.99",
                PurchaseMoney = 400000,
                ProductIdx = 3,
                Icon="lottery_dollar",
                BackColor = new Color(235/255f,112/255f,46/255f),
            });

            Table.Add(new PurchaseTableItem{
                Name = "IAP_Pack5", //Unit pack 5
                Price = "2.99",
                PurchaseMoney = 900000,
                ProductIdx = 4,
                Icon="lottery_coins",
                BackColor = new Color(143f/255f,35f/255f,37f/255f),
            });

            Table.Add(new PurchaseTableItem{
                Name = "IAP_Pack6", //Unit pack 6
                Price = "5.99",
                 PurchaseMoney = 2000000,
                ProductIdx = 5,
                Icon="lottery_bag",
                BackColor = new Color(104f/255f,48f/255f,150f/255f),
            });
        }

        public void ShowAndScrollToGold()
        {
            Show();
            _root.ModelSettings.ButtonClickLogged("Gold Paint Banner Click");
            // Runs after Show, which has already scrolled to 0, so this later position is the one
            // that stays.
            UIPurchaseController.Instance.ScrollTo(0.39f);
        }

        public override void Hide ()
        {
            // Dropping Products makes the next purchase start with a fresh store query.
            Products = null;
            base.Hide ();
        }

        public void Purchase()
        {
            // While a restore is pending the call only clears the flag and buys nothing, so the
            // restore query does not turn into a purchase.
            if (IsRestoringProducts)
            {
                IsRestoringProducts = false;
                return;
            }
            // With no products loaded nothing happens. _productIndex comes from the row's
            // ProductIdx; an index at or past Products.Count throws, and an entry of any other
            // type is skipped.
            if (Products!=null&&Products.Count>0)
            {
                Debug.Log("====> Preparing to purchase product: "+ Products[_productIndex]);
                if(Products[_productIndex] is GoogleSkuInfo)
                {
                    GoogleIAB.purchaseProduct((Products[_productIndex] as GoogleSkuInfo).productId);
                }
                else
                {
                    if(Products[_productIndex] is IAPSamsungItem)
                    {
                        IAPSamsung.purchaseProduct(mode, itemGroupId, (Products[_productIndex] as IAPSamsungItem).ProductID);
                    }
                }
            }
        }

        /// <summary>
        /// Static, so the flag is shared by every PurchaseContext instance.
        /// </summary>
        public static bool IsRestoringProducts = false;
        public void RestoreNonConsumbleProducts()
        {

            ViewModelGarage.Instance.RootGarage.InfoDialogUI.Show("Purchases restoring", "Please wait while purchases will be restored.", "Back");

            // On Google billing a query starts only when no products are held yet; with Products
            // already loaded this shows the dialog and does nothing more.
            if (IsBillingSupproted)
            {
                if(Products == null)
                {
                    IsRestoringProducts = true;
                    GoogleIAB.queryInventory(productIdentifiers);
                }
            }
            else if(IsSamsungBuild)
            {
                // The Samsung restore asks for purchased items in the list window startListNum to
                // endListNum, 1 to 50.
                IAPSamsung.requestPurchasedItems(mode,
                                                 itemGroupId,
                                                 startListNum,
                                                 endListNum,
                                                 "20130101",
                                                 "20400101");
            }
        }

        /// <summary>
        /// Row ProductIdx of the last started purchase, read later by Purchase.
        /// </summary>
        int _productIndex;
        int mode = 0;
        string itemGroupId = string.Empty;
        string itemType = string.Empty;
        int startListNum = 1;
        int endListNum = 50;

        bool IsSamsungBuild;

        /// <summary>
        /// Shows the wait dialog and remembers the index, then either buys at once from loaded
        /// Products or starts a store query, checking the Samsung build before Google billing. When
        /// a query starts, this method itself makes no purchase.
        /// </summary>
        private void StartPurchaseProcess(int productIndex)
        {
            ViewModelGarage.Instance.RootGarage.InfoDialogUI.Show("PAYMENT PROCESSING", "Please wait while we process your payment.", "Back");
            _productIndex = productIndex;
            if (Products==null)
            {
                if(IsSamsungBuild)
                {
                    Debug.Log("#####################" +
                              "\nStartPurchaseProcess: mode " + mode +
                              " itemGroupId " + itemGroupId +
                              "\n#####################");
                    IAPSamsung.requestProductData(mode,itemType,itemGroupId,startListNum,endListNum);
                }
                else if (IsBillingSupproted)
                {
                    GoogleIAB.queryInventory(productIdentifiers);
                }
            }
            else
            {
                Purchase();
            }

        }
    }
}

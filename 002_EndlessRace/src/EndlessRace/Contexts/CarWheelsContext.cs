/*
 * Backs the garage wheels panel. WheelsTableItem is a bindable row whose values live in EZData
 * properties. CarWheelsContext fills a collection of these rows from the selected car's
 * ModelCarWheels records. Selecting a row previews those wheels and installs them if they are
 * already owned, and Hide restores the active set. Buying passes through a gold check, a money
 * check and the shared confirm dialog, then updates the record, installs the wheels and refreshes
 * the table.
 */
using System.Collections.Generic;
using EndlessRace.Cars;
using EndlessRace.Garage.GUI;

namespace EndlessRace.Contexts
{
    /// <summary>
    /// Each value sits in an EZData.Property. It is exposed twice: as the property object, for
    /// binding, and as a plain getter and setter that go through GetValue and SetValue.
    /// </summary>
    public class WheelsTableItem : BaseContext
    {
        private readonly EZData.Property<int> _privateIdProperty = new EZData.Property<int> ();

        private readonly EZData.Property<int> _privatePriceProperty = new EZData.Property<int> ();

        private readonly EZData.Property<bool> _privateIsBoughtProperty = new EZData.Property<bool> ();

        /// <summary>
        /// The four wheel strings are copied straight from the CarWheels record. FillTable also
        /// tests WheelBL to decide whether the row is gold.
        /// </summary>
        private readonly EZData.Property<string> _privateWheelBRProperty = new EZData.Property<string> ();

        private readonly EZData.Property<string> _privateWheelBLProperty = new EZData.Property<string> ();

        private readonly EZData.Property<string> _privateWheelFRProperty = new EZData.Property<string> ();

        private readonly EZData.Property<string> _privateWheelFLProperty = new EZData.Property<string> ();

        private readonly EZData.Property<string> _privateSpriteProperty = new EZData.Property<string> ();

        /// <summary>
        /// Set by FillTable from the wheel string, not from a record flag. Gold rows count as
        /// bought only while gold cars are unlocked.
        /// </summary>
        private readonly EZData.Property<bool> _privateIsGoldProperty = new EZData.Property<bool> ();

        /// <summary>
        /// Row highlight. OnWheelsSelected clears it on every row before setting it on the chosen
        /// one.
        /// </summary>
        private readonly EZData.Property<bool> _privateIsSelectedProperty = new EZData.Property<bool> ();

        public EZData.Property<int> IdProperty
        {
            get { return _privateIdProperty; }
        }

        public int Id
        {
            get { return IdProperty.GetValue (); }
            set { IdProperty.SetValue (value); }
        }

        public EZData.Property<int> PriceProperty
        {
            get { return _privatePriceProperty; }
        }

        public int Price
        {
            get { return PriceProperty.GetValue (); }
            set { PriceProperty.SetValue (value); }
        }

        public EZData.Property<bool> IsBoughtProperty
        {
            get { return _privateIsBoughtProperty; }
        }

        public bool IsBought
        {
            get { return IsBoughtProperty.GetValue (); }
            set { IsBoughtProperty.SetValue (value); }
        }

        public EZData.Property<string> WheelBRProperty
        {
            get { return _privateWheelBRProperty; }
        }

        public string WheelBR
        {
            get { return WheelBRProperty.GetValue (); }
            set { WheelBRProperty.SetValue (value); }
        }

        public EZData.Property<string> WheelBLProperty
        {
            get { return _privateWheelBLProperty; }
        }

        public string WheelBL
        {
            get { return WheelBLProperty.GetValue (); }
            set { WheelBLProperty.SetValue (value); }
        }

        public EZData.Property<string> WheelFRProperty
        {
            get { return _privateWheelFRProperty; }
        }

        public string WheelFR
        {
            get { return WheelFRProperty.GetValue (); }
            set { WheelFRProperty.SetValue (value); }
        }

        public EZData.Property<string> WheelFLProperty
        {
            get { return _privateWheelFLProperty; }
        }

        public string WheelFL
        {
            get { return WheelFLProperty.GetValue (); }
            set { WheelFLProperty.SetValue (value); }
        }

        public EZData.Property<string> SpriteProperty
        {
            get { return _privateSpriteProperty; }
        }

        public string Sprite
        {
            get { return SpriteProperty.GetValue (); }
            set { SpriteProperty.SetValue (value); }
        }

        public EZData.Property<bool> IsGoldProperty
        {
            get { return _privateIsGoldProperty; }
        }

        public bool IsGold
        {
            get { return IsGoldProperty.GetValue (); }
            set { IsGoldProperty.SetValue (value); }
        }

        public EZData.Property<bool> IsSelectedProperty
        {
            get { return _privateIsSelectedProperty; }
        }

        public bool IsSelected
        {
            get { return IsSelectedProperty.GetValue (); }
            set { IsSelectedProperty.SetValue (value); }
        }
    }

    public class CarWheelsContext : BaseVisibilityContext
    {
        private RootGarage _root;
        private readonly EZData.Collection<WheelsTableItem> _privateTable = new EZData.Collection<WheelsTableItem> (false);

        public CarWheelsContext (RootGarage root)
        {
            // Subscribed once for the context's lifetime, so Show does not subscribe again.
            Table.OnSelectionChange += OnWheelsSelected;
            _root = root;
        }

        public EZData.Collection<WheelsTableItem> Table
        {
            get { return _privateTable; }
        }

        /// <summary>
        /// Closes every other open garage panel so only one customization panel shows. It then
        /// rebuilds the rows for the current car before showing.
        /// </summary>
        public override void Show ()
        {
            if (_root.PaintUI.IsVisible)
            {
                _root.PaintUI.Hide();
            }

            if (_root.UpgradeUI.IsVisible)
            {
                _root.UpgradeUI.Hide();
            }

            if (_root.TintUI.IsVisible)
            {
                _root.TintUI.Hide();
            }

            if (_root.ExhaustUI.IsVisible)
            {
                _root.ExhaustUI.Hide();
            }

            if (_root.NumberUI.IsVisible)
            {
                _root.NumberUI.Hide();
            }

            FillTable();
            base.Show();
        }

        public override void Hide ()
        {
            // Reverts any preview from OnWheelsSelected to the wheels the model holds as active
            // for the car.
            _root.ModelCarWheels.ChangeWheelsToActive (_root.PlayerCarUI.SelectedCar);
            base.Hide();
        }

        /// <summary>
        /// Gold wheels that are not yet unlocked cannot be bought with money. For them the purchase
        /// screen opens scrolled to gold, a screenshot is taken and the method stops. Otherwise it
        /// follows the two-call confirm flow: it registers itself as the dialog callback and
        /// finishes through OnSuccessBuy once IsConfirmed is true.
        /// </summary>
        public void OnBuyTableItem ()
        {
            if (Table.SelectedItem.IsGold && !Table.SelectedItem.IsBought)
            {
                _root.PurchaseUI.ShowAndScrollToGold();
                _root.ScreenshotUI.TakeScreenshot();
                return;
            }

            // Checked on both calls, so the price is tested again right before charging.
            if (Table.SelectedItem.Price > _root.ModelSettings.Money)
            {
                _root.NotEnoughMoneyUI.Show();
                return;
            }

            if (_root.ConfirmDialogUI.IsConfirmed)
            {
                OnSuccessBuy();
            }
            else
            {
                _root.ConfirmDialogUI.Title = Localization.Localize ("Do you want to buy upgrade?");
                // The dialog names wheels by record id. For example, id 7 gives the localized word
                // followed by " 7".
                _root.ConfirmDialogUI.Text = Localization.Localize("Wheels") + " " + Table.SelectedItem.Id;
                _root.ConfirmDialogUI.Show();
                _root.ConfirmDialogUI.ButtonConfirmText = "BUY";
                _root.ConfirmDialogUI.OnConfirmedCallback = OnBuyTableItem;
            }
        }

        private void OnSuccessBuy ()
        {
            // The record filter is built as text, so id 7 becomes "Id = 7". The price is taken
            // from the player's money before the record is marked bought.
            _root.ModelSettings.Money -= Table.SelectedItem.Price;
            _root.ModelCarWheels.UpdateRecord ("Id = " + Table.SelectedItem.Id, "IsBought", true);
            _root.ModelCarWheels.InstallWheels (_root.PlayerCarUI.SelectedCar, Table.SelectedItem);
            // After the wheels are installed, the achievement model is told that a wheel change
            // happened. FillTable then reloads the rows, so IsBought and IsSelected reflect the
            // updated records.
            _root.ModelAchievement.ChangeCarWheels();
            FillTable();
        }

        private void FillTable ()
        {
            Table.Clear();
            // Only records for the selected car's id are loaded. The list is walked twice so that
            // all gold rows come first and the rest follow in query order.
            List<CarWheels> wheels = _root.ModelCarWheels.QueryRecordsByColumnValue<CarWheels> ("CarId", _root.PlayerCarUI.SelectedCar.Id);
            foreach (var record in wheels)
            {
                // A record counts as gold when its WheelBL string contains "gold". This IndexOf is
                // case-sensitive, so "Gold" would not match.
                if (record.WheelBL.IndexOf ("gold") >= 0)
                {
                    // Gold rows ignore the record's IsBought and are owned only while the player's
                    // gold cars are unlocked.
                    Table.Add (new WheelsTableItem
                               {
                                   Id = record.Id,
                                   WheelBL = record.WheelBL,
                                   WheelBR = record.WheelBR,
                                   WheelFL = record.WheelFL,
                                   WheelFR = record.WheelFR,
                                   Price = record.Price,
                                   Sprite = record.Sprite,
                                   IsGold = true,
                                   IsBought = _root.ModelSettings.IsGoldCarsUnlocked,
                                   IsSelected = record.IsInstalled
                               });
                }
            }

            foreach (var record in wheels)
            {
                // The opposite test of the first pass: each record not matched there lands here,
                // so every record appears exactly once.
                if (record.WheelBL.IndexOf ("gold") < 0)
                {
                    // Ordinary rows take their ownership from the record itself.
                    Table.Add (new WheelsTableItem
                               {
                                   Id = record.Id,
                                   WheelBL = record.WheelBL,
                                   WheelBR = record.WheelBR,
                                   WheelFL = record.WheelFL,
                                   WheelFR = record.WheelFR,
                                   Price = record.Price,
                                   Sprite = record.Sprite,
                                   IsGold = false,
                                   IsBought = record.IsBought,
                                   IsSelected = record.IsInstalled
                               });
                }
            }
        }

        /// <summary>
        /// Owned wheels are installed for real, and any chosen wheels are then shown on the car
        /// model. The upgrade progress bars are refreshed after the change.
        /// </summary>
        private void OnWheelsSelected ()
        {
            if (Table.SelectedItem != null)
            {

                if (Table.SelectedItem.IsBought)
                {
                    _root.ModelCarWheels.InstallWheels (_root.PlayerCarUI.SelectedCar, Table.SelectedItem);
                }

                _root.ModelCarWheels.ChangeWheels (_root.PlayerCarUI.SelectedCar, Table.SelectedItem);
                // Update progress bars
                _root.CarUpgradeProgressBarsUI.UpdateProgressBars();

                // Uncheck gui
                foreach (WheelsTableItem item in Table.Items)
                {
                    // Keeps only one row highlighted: every row is cleared, then the selected row
                    // is set.
                    item.IsSelected = false;
                }

                Table.SelectedItem.IsSelected = true;
            }
        }
    }
}

/*
 * Provides the garage paint panel: CarPaintTableItem is one bindable row per paint, and
 * CarPaintContext fills a table of those rows for the selected car, applies or activates a paint
 * on selection and handles purchases. Paints whose name contains "gold" are listed first and count
 * as bought only when gold cars are unlocked in ModelSettings, a flag the context follows through
 * the OnGoldSkins event. Selecting a row changes the car's material at once, while Hide restores
 * the stored active material, so unbought paints remain previews. Buying deducts money, stores the
 * paint as bought and active, runs paint achievements and refills the table.
 */
using UnityEngine;
using EZData;
using EndlessRace.Cars;
using EndlessRace.Garage.GUI;
using EndlessRace.Garage;

namespace EndlessRace.Contexts
{
    /// <summary>
    /// Row view model: each value lives in a Property so bound widgets follow changes, and each
    /// plain property reads or writes that Property's value.
    /// </summary>
    public class CarPaintTableItem : Context
    {
        
        private readonly Property<Color> _privateColorProperty = new Property<Color>();

        private readonly Property<string> _privateNameProperty = new Property<string>();

        /// <summary>
        /// Only meaningful when IsStripes is set; otherwise FillTable still stores the default
        /// black.
        /// </summary>
        private readonly Property<Color> _privateStripesColorProperty = new Property<Color>();

        private readonly Property<bool> _privateIsStripesProperty = new Property<bool>();

        private readonly Property<bool> _privateIsStubProperty = new Property<bool>();

        /// <summary>
        /// For gold rows this comes from the global gold unlock flag, not from the paint record.
        /// </summary>
        private readonly Property<bool> _privateIsBoughtProperty = new Property<bool>();

        private readonly Property<int> _privatePriceProperty = new Property<int>();

        /// <summary>
        /// IsActive and IsSelected start equal from the record's IsActive; OnPaintSelected moves
        /// only IsSelected, so IsActive keeps marking the stored paint until the table is refilled.
        /// </summary>
        private readonly Property<bool> _privateIsActiveProperty = new Property<bool>();

        private readonly Property<bool> _privateIsSelectedProperty = new Property<bool>();

        /// <summary>
        /// Set for rows whose paint name contains "gold"; OnBuyTableItem sends an unbought gold row
        /// to the purchase screen instead of charging money.
        /// </summary>
        private readonly Property<bool> _privateIsGoldProperty = new Property<bool>();
    
        public Property<Color> ColorProperty
        {
            get { return _privateColorProperty; }
        }

        public Color Color
        {
            get { return ColorProperty.GetValue(); }

            set { ColorProperty.SetValue(value); }
        }

        public Property<string> NameProperty
        {
            get { return _privateNameProperty; }
        }

        public string Name
        {
            get { return NameProperty.GetValue(); }

            set { NameProperty.SetValue(value); }
        }

        public Property<Color> StripesColorProperty
        {
            get { return _privateStripesColorProperty; }
        }

        public Color StripesColor
        {
            get { return StripesColorProperty.GetValue(); }

            set { StripesColorProperty.SetValue(value); }
        }

        public Property<bool> IsStripesProperty
        {
            get { return _privateIsStripesProperty; }
        }

        public bool IsStripes
        {
            get { return IsStripesProperty.GetValue(); }

            set { IsStripesProperty.SetValue(value); }
        }

        public Property<bool> IsStubProperty
        {
            get { return _privateIsStubProperty; }
        }

        public bool IsStub
        {
            get { return IsStubProperty.GetValue(); }

            set { IsStubProperty.SetValue(value); }
        }

        public Property<bool> IsBoughtProperty
        {
            get { return _privateIsBoughtProperty; }
        }

        public bool IsBought
        {
            get { return IsBoughtProperty.GetValue(); }

            set { IsBoughtProperty.SetValue(value); }
        }

        public Property<int> PriceProperty
        {
            get { return _privatePriceProperty; }
        }

        public int Price
        {
            get { return PriceProperty.GetValue(); }

            set { PriceProperty.SetValue(value); }
        }

        public Property<bool> IsActiveProperty
        {
            get { return _privateIsActiveProperty; }
        }

        public bool IsActive
        {
            get { return IsActiveProperty.GetValue(); }

            set { IsActiveProperty.SetValue(value); }
        }

        public Property<bool> IsSelectedProperty
        {
            get { return _privateIsSelectedProperty; }
        }

        public bool IsSelected
        {
            get { return IsSelectedProperty.GetValue(); }

            set { IsSelectedProperty.SetValue(value); }
        }

        public Property<bool> IsGoldProperty
        {
            get { return _privateIsGoldProperty; }
        }

        public bool IsGold
        {
            get { return IsGoldProperty.GetValue(); }

            set { IsGoldProperty.SetValue(value); }
        }
    }


    public class CarPaintContext: BaseVisibilityContext
    {
        private readonly RootGarage _root;

        /// <summary>
        /// Rows bound to the paint list; FillTable clears and rebuilds them on every Show and after
        /// a purchase.
        /// </summary>
        private readonly Collection<CarPaintTableItem> _privateTable = new Collection<CarPaintTableItem>(false);

        private readonly Property<bool> _privateIsGoldUnlockedProperty = new Property<bool>();

        /// <summary>
        /// Scratch flag that ParseStripeColor writes as a side effect and the row initializer then
        /// reads; reset before each paint.
        /// </summary>
        private bool isStripes;

        public CarPaintContext(RootGarage root)
        {
            _root = root;

            _root.ModelSettings.OnGoldSkins += OnGoldSkinsChanged;
            // Called once directly so IsGoldUnlocked is right before the first event fires.
            OnGoldSkinsChanged();
        }

        public Collection<CarPaintTableItem> Table
        {
            get { return _privateTable; }
        }

        public Property<bool> IsGoldUnlockedProperty
        {
            get { return _privateIsGoldUnlockedProperty; }
        }

        public bool IsGoldUnlocked
        {
            get { return IsGoldUnlockedProperty.GetValue(); }

            set { IsGoldUnlockedProperty.SetValue(value); }
        }


        void OnGoldSkinsChanged()
        {
            IsGoldUnlocked = _root.ModelSettings.IsGoldCarsUnlocked;
        }

        public override void Show()
        {
            if (_root.UpgradeUI.IsVisible)
                _root.UpgradeUI.Hide();
            if (_root.TintUI.IsVisible)
                _root.TintUI.Hide();
            if (_root.ExhaustUI.IsVisible)
                _root.ExhaustUI.Hide();
            if (_root.WheelsUI.IsVisible)
                _root.WheelsUI.Hide();
            if (_root.NumberUI.IsVisible)
                _root.NumberUI.Hide();

            // Removing the handler before adding it keeps exactly one subscription, however often
            // the panel is shown.
            Table.OnSelectionChange -= OnPaintSelected;
            Table.OnSelectionChange += OnPaintSelected;
            FillTable();
            base.Show();
        }

        public override void Hide()
        {
            // Undoes any preview made in OnPaintSelected by reapplying the paint stored as active.
            _root.ModelCarPaint.ChangeMaterialToActive(_root.PlayerCarUI.SelectedCar);
            base.Hide();
        }

        public void FillTable()
        {
            Table.Clear();
            var carPaints = _root.ModelCarPaint.QueryAllCarPaint(_root.PlayerCarUI.SelectedCar.Id);
            foreach (CarPaint paint in carPaints)
            {
                isStripes = false;

                // Gold paints are added in this first pass and the others in the second, so gold
                // rows always come first; the two passes use opposite results of the same name
                // test, so each paint is added exactly once.
                if (paint.Name.IndexOf("gold") >= 0)
                {
                    // Initializers run in written order, so ParseStripeColor sets isStripes before
                    // IsStripes reads it; channels are divided by 255 to fit Color's 0..1 range,
                    // e.g. R 255, G 128, B 0 gives about (1, 0.502, 0).
                    Table.Add(
                        new CarPaintTableItem
                        {
                            Name = paint.Name,
                            Color = new Color(paint.R / 255f, paint.G / 255f, paint.B / 255f),
                            StripesColor = ParseStripeColor(paint),
                            IsStripes = isStripes,
                            IsBought = _root.ModelSettings.IsGoldCarsUnlocked,
                            Price = paint.Price,
                            IsActive = paint.IsActive,
                            IsSelected = paint.IsActive,
                            IsGold = true
                        }
                    );
                }
            }

            // Second pass over the same records for the non-gold paints, whose IsBought comes from
            // the record itself.
            foreach (CarPaint paint in carPaints)
            {
                isStripes = false;

                if (paint.Name.IndexOf("gold") < 0)
                {
                    Table.Add(
                        new CarPaintTableItem
                        {
                            Name = paint.Name,
                            Color = new Color(paint.R / 255f, paint.G / 255f, paint.B / 255f),
                            StripesColor = ParseStripeColor(paint),
                            IsStripes = isStripes,
                            IsBought = paint.IsBought,
                            Price = paint.Price,
                            IsActive = paint.IsActive,
                            IsSelected = paint.IsActive,
                            IsGold = false
                        }
                    );
                }
            }
        }

        /// <summary>
        /// Picks the stripe color from a marker in the name and sets isStripes when one is found;
        /// markers are tested in the order _bs, _ws, _f, so the first match wins, and a name with
        /// none returns black and leaves isStripes false.
        /// </summary>
        private Color ParseStripeColor(CarPaint p)
        {
            var stripeColor = Color.black;

            if (p.Name.IndexOf("_bs") >= 0)
            {
                isStripes = true;
                stripeColor = Color.black;
            } else if (p.Name.IndexOf("_ws") >= 0)
            {
                isStripes = true;
                stripeColor = Color.white;
            } else if (p.Name.IndexOf("_f") >= 0)
            {
                isStripes = true;
                stripeColor = new Color(1f, 0.5372549f, 0.17254902f);
            }
            return stripeColor;
        }

        public void OnPaintSelected()
        {
            if (Table.SelectedItem != null)
            {
                // Every row is cleared before the chosen one is flagged, leaving exactly one
                // selected row.
                foreach (CarPaintTableItem paintTableItem in Table.Items)
                {
                    paintTableItem.IsSelected = false;
                }

                if (Table.SelectedItem.IsBought)
                {
                    // Only bought paints are stored as active; an unbought one is applied to the
                    // car below but reverted by Hide.
                    _root.ModelCarPaint.UpdateActive(_root.PlayerCarUI.SelectedCar.Id, Table.SelectedItem.Name, true);
                }

                // Applied for every selection, bought or not, so the player sees the paint on the
                // car before buying.
                _root.ModelCarPaint.ChangeMaterial(_root.PlayerCarUI.SelectedCar.Name, Table.SelectedItem.Name);
                Table.SelectedItem.IsSelected = true;
            }
        }

        public void OnBuyTableItem()
        {
            var selectedItem = Table.SelectedItem;
            // Unbought gold rows never reach the money check: they open the purchase screen
            // scrolled to gold, take a screenshot and return.
            if (selectedItem.IsGold && !selectedItem.IsBought)
            {
                _root.PurchaseUI.ShowAndScrollToGold();
                _root.ScreenshotUI.TakeScreenshot();
                return;
            }

            if (selectedItem.Price > _root.ModelSettings.Money)
            {
                _root.NotEnoughMoneyUI.Show();
                return;
            }

            // The first call opens the dialog with this method as callback; the confirmed re-entry
            // repeats the gold and money checks before buying.
            if (_root.ConfirmDialogUI.IsConfirmed)
            {
                OnBuyPaintConfirmed();
            } else
            {
                _root.ConfirmDialogUI.Title = Localization.Localize("Do you want to buy upgrade?");
                _root.ConfirmDialogUI.Text = Localization.Localize(selectedItem.Name);
                _root.ConfirmDialogUI.Show();
                _root.ConfirmDialogUI.ButtonConfirmText = "BUY";
                _root.ConfirmDialogUI.OnConfirmedCallback = OnBuyTableItem;
            }
        }

        private void OnBuyPaintConfirmed()
        {
            // Money is deducted first, then the material is applied and the paint stored as bought
            // and active.
            _root.ModelSettings.Money = _root.ModelSettings.Money - Table.SelectedItem.Price;
            _root.ModelCarPaint.ChangeMaterial(_root.PlayerCarUI.SelectedCar.Name, Table.SelectedItem.Name);
            _root.ModelCarPaint.BuyAndSetActive(_root.PlayerCarUI.SelectedCar.Id, Table.SelectedItem.Name);

            _root.ModelAchievement.MakeFirstUpgrade();
            _root.ModelAchievement.PaintYourCar();
            _root.ModelAchievement.PaintAllOfYourCarsAtLeastOnce();

            // Refilling makes IsBought, IsActive and IsSelected reflect the purchase.
            FillTable();
        }
    }
}

/*
 * Backs the garage car browser. It keeps a list of PlayerCar models alongside a bindable table of
 * CarItem rows. A car is selected by arrow steps, by tapping a table row, or by direct assignment
 * to SelectedCar. The SelectedCar setter then updates the bound name, coefficient, price and
 * sprite fields, the upgradable car and the saved selection. The two-step buy flow (confirm
 * dialog, then OnBuy again) charges money, stores the purchase through _root.ModelPlayerCar and
 * checks car-buying achievements. Cars are located in the list by Id - 1, which ties list order to
 * 1-based Ids.
 */
using System;
using System.Collections.Generic;
using EZData;
using EndlessRace.Garage.GUI;
using System.Linq;
namespace EndlessRace.Contexts
{
    using EndlessRace.Cars;
    /// <summary>
    /// Bindable row in the cars table. Id is matched against PlayerCar Ids, IsStub marks rows that
    /// ignore taps, and IsSelected highlights the current bought car.
    /// </summary>
    public class CarItem : Context
    {
        private readonly Property<int> _privateIdProperty = new Property<int>();

        private readonly Property<string> _privateNameProperty = new Property<string>();

        private readonly Property<string> _privateTypeProperty = new Property<string>();

        private readonly Property<bool> _privateIsBoughtProperty = new Property<bool>();

        private readonly Property<bool> _privateIsUpgradeAvailableProperty = new Property<bool>();

        private readonly Property<bool> _privateIsStubProperty = new Property<bool>();

        private readonly Property<bool> _privateIsSelectedProperty = new Property<bool>();

        private readonly Property<string> _privateSpriteProperty = new Property<string>();

        public Property<int> IdProperty
        {
            get { return _privateIdProperty; }
        }

        public int Id
        {
            get { return IdProperty.GetValue(); }
            set { IdProperty.SetValue(value); }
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

        public Property<string> TypeProperty
        {
            get { return _privateTypeProperty; }
        }

        public string Type
        {
            get { return TypeProperty.GetValue(); }
            set { TypeProperty.SetValue(value); }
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

        public Property<bool> IsUpgradeAvailableProperty
        {
            get { return _privateIsUpgradeAvailableProperty; }
        }

        public bool IsUpgradeAvailable
        {
            get { return IsUpgradeAvailableProperty.GetValue(); }
            set { IsUpgradeAvailableProperty.SetValue(value); }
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

        public Property<bool> IsSelectedProperty
        {
            get { return _privateIsSelectedProperty; }
        }

        public bool IsSelected
        {
            get { return IsSelectedProperty.GetValue(); }
            set { IsSelectedProperty.SetValue(value); }
        }

        public Property<string> SpriteProperty
        {
            get { return _privateSpriteProperty; }
        }

        public string Sprite
        {
            get { return SpriteProperty.GetValue(); }
            set { SpriteProperty.SetValue(value); }
        }
    }

    /// <summary>
    /// View model for the car selection screen; every public value pair is an EZData Property plus
    /// an accessor that reads and writes through it.
    /// </summary>
    public class PlayerCarViewContext : BaseVisibilityContext
    {
        public delegate void OnBuyCarDelegate(string carName);

        public delegate void OnSelectCarDelegate();

        private readonly RootGarage _root;

        /// <summary>
        /// Tapping a row in the cars table routes to OnSelectTableItem; the table starts hidden.
        /// </summary>
        public PlayerCarViewContext(RootGarage root)
        {
            _root = root;
          

            _privateCarsTable.OnSelectionChange += OnSelectTableItem;
            IsCarsTableVisible = false;
        }

        /// <summary>
        /// Static, so subscribers hear selections and purchases from any instance; it is raised by
        /// SelectNextCar and again by each BuyCar call.
        /// </summary>
        public static event OnSelectCarDelegate OnCarSelect;

        /// <summary>
        /// Raised after a confirmed purchase with the bought car's name.
        /// </summary>
        public event OnBuyCarDelegate OnBuyCar;

        private readonly Property<PlayerCar> _privateSelectedCarProperty = new Property<PlayerCar>();

        private readonly Property<string> _privateSelectedCarNameProperty = new Property<string>();

        private readonly Property<string> _privateSelectedCarTypeProperty = new Property<string>();

        private readonly Property<string> _privateProfitCoefficientProperty = new Property<string>();

        private readonly Property<List<PlayerCar>> _privateCarsProperty = new Property<List<PlayerCar>>();

        private readonly Property<PlayerCar> _privateUpgradableCarProperty = new Property<PlayerCar>();

        private readonly Property<string> _privateUpgradableCarNameProperty = new Property<string>();

        private readonly Property<bool> _privateIsLeftArrowVisibleProperty = new Property<bool>();

        private readonly Property<bool> _privateIsRightArrowVisibleProperty = new Property<bool>();

        private readonly Collection<CarItem> _privateCarsTable = new Collection<CarItem>(false);

        public Property<PlayerCar> SelectedCarProperty
        {
            get { return _privateSelectedCarProperty; }
        }

        /// <summary>
        /// The value must be non-null, since its members are read right after it is stored. Only
        /// bought cars are saved as _root.ModelSettings.SelectedCarId, so previewing an unbought
        /// car leaves the saved choice alone. Assigning the same car again reruns all these side
        /// effects, which OnBuy relies on.
        /// </summary>
        public PlayerCar SelectedCar
        {
            get { return SelectedCarProperty.GetValue(); }
            set
            {
                SelectedCarProperty.SetValue(value);

                SelectedCarName = value.Name;
                UpgradableCar = SelectedCar;
                // The "N1" format gives one decimal, so a coefficient of 1.5 shows as "x1.5".
                ProfitCoefficient = "x" + value.PointCoefficient.ToString("N1");
                if (value.IsBought)
                {
                    _root.ModelSettings.SelectedCarId = value.Id;
                }

                _root.VisibilityManagerUI.HideAll();

                SelectedCarPrice = value.Price;
                SelectedCarSprite = value.Name.ToLower();
                ActivateSelectedCarSprite(value.Id);
            }
        }

        public Property<string> SelectedCarNameProperty
        {
            get { return _privateSelectedCarNameProperty; }
        }

        public string SelectedCarName
        {
            get { return SelectedCarNameProperty.GetValue(); }
            set { SelectedCarNameProperty.SetValue(value); }
        }

        public Property<string> SelectedCarTypeProperty
        {
            get { return _privateSelectedCarTypeProperty; }
        }

        /// <summary>
        /// Reads SelectedCar directly rather than a stored Property value.
        /// </summary>
        public string SelectedCarType {
            get {  return SelectedCar.Type; }
        }

        public Property<string> ProfitCoefficientProperty
        {
            get { return _privateProfitCoefficientProperty; }
        }

        public string ProfitCoefficient
        {
            get { return ProfitCoefficientProperty.GetValue(); }
            set { ProfitCoefficientProperty.SetValue(value); }
        }

        public Property<List<PlayerCar>> CarsProperty
        {
            get { return _privateCarsProperty; }
        }

        public List<PlayerCar> Cars
        {
            get { return CarsProperty.GetValue(); }
            set { CarsProperty.SetValue(value); }
        }

        public Property<PlayerCar> UpgradableCarProperty
        {
            get { return _privateUpgradableCarProperty; }
        }

        /// <summary>
        /// Setting this also refreshes the upgrade progress bars; like SelectedCar, the value must
        /// be non-null.
        /// </summary>
        public PlayerCar UpgradableCar
        {
            get { return UpgradableCarProperty.GetValue(); }
            set
            {
                UpgradableCarProperty.SetValue(value);
                UpgradableCarName = value.Name;

                _root.CarUpgradeProgressBarsUI.UpdateProgressBars();
            }
        }

        public Property<string> UpgradableCarNameProperty
        {
            get { return _privateUpgradableCarNameProperty; }
        }

        public string UpgradableCarName
        {
            get { return UpgradableCarNameProperty.GetValue(); }
            set { UpgradableCarNameProperty.SetValue(value); }
        }

        public Property<bool> IsLeftArrowVisibleProperty
        {
            get { return _privateIsLeftArrowVisibleProperty; }
        }

        public bool IsLeftArrowVisible
        {
            get { return IsLeftArrowVisibleProperty.GetValue(); }
            set { IsLeftArrowVisibleProperty.SetValue(value); }
        }

        public Property<bool> IsRightArrowVisibleProperty
        {
            get { return _privateIsRightArrowVisibleProperty; }
        }

        public bool IsRightArrowVisible
        {
            get { return IsRightArrowVisibleProperty.GetValue(); }
            set { IsRightArrowVisibleProperty.SetValue(value); }
        }

        public Collection<CarItem> CarsTable
        {
            get { return _privateCarsTable; }
        }

        private readonly Property<bool> _privateIsCarsTableVisibleProperty = new Property<bool>();

        public Property<bool> IsCarsTableVisibleProperty
        {
            get { return _privateIsCarsTableVisibleProperty; }
        }

        public bool IsCarsTableVisible
        {
            get { return IsCarsTableVisibleProperty.GetValue(); }
            set { IsCarsTableVisibleProperty.SetValue(value); }
        }

        private readonly Property<int> _privateSelectedCarPriceProperty = new Property<int>();

        public Property<int> SelectedCarPriceProperty
        {
            get { return _privateSelectedCarPriceProperty; }
        }

        public int SelectedCarPrice
        {
            get { return SelectedCarPriceProperty.GetValue(); }
            set { SelectedCarPriceProperty.SetValue(value); }
        }

        private readonly Property<string> _privateSelectedCarSpriteProperty = new Property<string>();

        public Property<string> SelectedCarSpriteProperty
        {
            get { return _privateSelectedCarSpriteProperty; }
        }

        public string SelectedCarSprite
        {
            get { return SelectedCarSpriteProperty.GetValue(); }
            set { SelectedCarSpriteProperty.SetValue(value); }
        }

        private readonly Property<bool> _privateIsCharBarVisibleProperty = new Property<bool>();

        public Property<bool> IsCharBarVisibleProperty
        {
            get { return _privateIsCharBarVisibleProperty; }
        }

        public bool IsCharBarVisible
        {
            get { return IsCharBarVisibleProperty.GetValue(); }
            set { IsCharBarVisibleProperty.SetValue(value); }
        }

        private readonly Property<bool> _privateIsBuyButtonVisibleProperty = new Property<bool>();

        public Property<bool> IsBuyButtonVisibleProperty
        {
            get { return _privateIsBuyButtonVisibleProperty; }
        }

        public bool IsBuyButtonVisible
        {
            get { return IsBuyButtonVisibleProperty.GetValue(); }
            set { IsBuyButtonVisibleProperty.SetValue(value); }
        }

        private readonly Property<int> _privatePriceProperty = new Property<int>();

        public Property<int> PriceProperty
        {
            get { return _privatePriceProperty; }
        }

        public int Price
        {
            get { return PriceProperty.GetValue(); }
            set { PriceProperty.SetValue(value); }
        }

        /// <summary>
        /// Highlights only a row whose Id matches and whose car is bought; every other row is
        /// cleared. Selecting an unbought car therefore leaves no row highlighted.
        /// </summary>
        public void ActivateSelectedCarSprite(int carId)
        {
            foreach (CarItem item in CarsTable.Items)
            {
                if (item.Id == carId && item.IsBought)
                    item.IsSelected = true;
                else
                    item.IsSelected = false;
            }
        }

        public void HideArrows()
        {
            IsLeftArrowVisible = false;
            IsRightArrowVisible = false;
        }


        public void HideCarsTable()
        {
            IsCarsTableVisible = false;
        }

        public void ShowCarsTable()
        {
            IsCarsTableVisible = true;
        }

        public void ShowArrows()
        {
            IsLeftArrowVisible = true;
            IsRightArrowVisible = true;
        }

        public void ShowBuyButton()
        {
            IsBuyButtonVisible = true;
        }

        public void HideBuyButton()
        {
            IsBuyButtonVisible = false;
        }

        public void OnLeftArrowClick()
        {
            SetNextSelectedCar(-1);
        }

        public void OnRightArrowClick()
        {
            SetNextSelectedCar(1);
        }

        /// <summary>
        /// Converts the 1-based Id to a list position and moves by step. For example, with Id 3 and
        /// step -1, position 1 is chosen. With 5 cars, Id 5 and step +1, position 5 is out of range
        /// and nothing happens, so the arrows stop at both ends.
        /// </summary>
        private void SetNextSelectedCar(int step)
        {
            var carPos = SelectedCar.Id - 1 + step;
            if (0 <= carPos && carPos < Cars.Count)
            {
                SelectNextCar(carPos);
            }
        }

        public void SetSelectedCarAsUpgradable()
        {
            UpgradableCar = SelectedCar;
        }

        /// <summary>
        /// Stub rows and cleared selections are ignored; otherwise the tapped row decides the car
        /// through SelectNextCar's default argument.
        /// </summary>
        public void OnSelectTableItem()
        {
            if (CarsTable.SelectedItem != null && !CarsTable.SelectedItem.IsStub)
            {
                SelectNextCar();
            }
        }

        /// <summary>
        /// A non-negative nextCarPos picks Cars by position, while the default -1 uses the tapped
        /// row's Id - 1. After assignment the character bar shows, the buy button and price appear
        /// only for unbought cars, listeners hear the change and the name label is updated.
        /// </summary>
        public void SelectNextCar(int nextCarPos = -1)
        {
            if (nextCarPos >= 0)
            {
                SelectedCar = this.Cars[nextCarPos];
            }
            else
            {
                SelectedCar = this.Cars[CarsTable.SelectedItem.Id - 1];
            }

            IsCharBarVisible = true;
            if (!SelectedCar.IsBought)
            {
                Price = SelectedCar.Price;
                ShowBuyButton();
            }
            else
            {
                HideBuyButton();
            }

            if (OnCarSelect != null)
            {
                OnCarSelect();
            }

            UICarNameController.Instance.SetCarNameString(SelectedCar.Name, SelectedCar.Type);
        }

        /// <summary>
        /// First marks every PlayerCar in the in-memory list as bought, then runs BuyCar for Ids 1
        /// through the model's record count, so each car is stored and every achievement check runs
        /// once per car.
        /// </summary>
        public void BuyAllCars()
        {
            var CarCount = _root.ModelPlayerCar.Count();
            foreach (PlayerCar Car in this.Cars)
            {
                Car.IsBought = true;
            }
            for (int Id = 1; Id <= CarCount; Id++)
            {
                BuyCar(Id);
            }
        }

        /// <summary>
        /// Serves as both the buy button handler and the confirm callback. The first tap either
        /// reports a lack of money or opens the confirm dialog with OnBuy as its confirm action.
        /// Once the dialog reports IsConfirmed, the next call takes the first branch and completes
        /// the purchase.
        /// </summary>
        public void OnBuy()
        {
            if (_root.ConfirmDialogUI.IsConfirmed)
            {
                _root.ModelSettings.Money -= SelectedCar.Price;

                _root.PlayerCarUI.SelectedCar.IsBought = true;
                BuyCar(SelectedCar.Id);
                // Self-assignment reruns the SelectedCar setter now that the car is bought, which
                // saves it as the selected car and highlights its row.
                SelectedCar = SelectedCar;
                if (OnBuyCar != null)
                {
                    OnBuyCar(SelectedCar.Name);
                }

                HideBuyButton();

                _root.TouchControllerUI.EnableTouches();
            }
            else if (_root.ModelSettings.Money < SelectedCar.Price)
            {
                // Touches are disabled while the dialog is up and re-enabled when it hides.
                _root.NotEnoughMoneyUI.OnShowCallback = _root.TouchControllerUI.DisableTouches;
                _root.NotEnoughMoneyUI.OnHideCallback = _root.TouchControllerUI.EnableTouches;
                _root.NotEnoughMoneyUI.Show();
            }
            else
            {
                // The confirm dialog follows the same touch disable and enable pattern as the
                // not-enough-money dialog.
                _root.ConfirmDialogUI.Title = Localization.Localize("Do you want to buy?");
                _root.ConfirmDialogUI.Text = Localization.Localize(SelectedCar.Name);
                _root.ConfirmDialogUI.ButtonConfirmText = Localization.Localize("BUY");
                _root.ConfirmDialogUI.IsVisible = true;
                _root.ConfirmDialogUI.OnShowCallback = _root.TouchControllerUI.DisableTouches;
                _root.ConfirmDialogUI.OnHideCallback = _root.TouchControllerUI.EnableTouches;
                // Confirming calls OnBuy again, which then finds IsConfirmed set.
                _root.ConfirmDialogUI.OnConfirmedCallback = OnBuy;
            }
        }

        /// <summary>
        /// Notifies selection listeners, stores the bought flag for this Id, reloads the car menu
        /// and then runs the three purchase achievement checks in order.
        /// </summary>
        private void BuyCar(int Id)
        {
            if (OnCarSelect != null)
            {
                OnCarSelect();
            }

            // The record filter is built as text from the Id; for example, Id 2 gives "Id = 2".
            _root.ModelPlayerCar.UpdateRecord("Id = " + Id, "IsBought", true);
            _root.ModelPlayerCar.ReloadCarsInSelectMenu();

            _root.ModelAchievement.BuyHotRod(Id);
            _root.ModelAchievement.BuySecondCar();
            _root.ModelAchievement.BuyAllCars();
        }
    }
}

/*
 * Drives the stage selector for car upgrades: it holds the selected stage for the active upgrade
 * type (engine, suspension, transmission or body) of the upgradable car, plus bound properties for
 * the price, the two arrow buttons and which of the buy, unblock or install buttons is shown.
 * Moving left or right goes through the SelectedStage setter, which checks the range, refreshes
 * the price from ModelStagePrice and picks the button by comparing with the bought stage from
 * CarBuyedStagesUI. MaxSelectedStage has to be set before SelectedStage, since the setter compares
 * against it. OnBuy charges Price after confirmation, records the next stage as bought and
 * installs the selected one, which also updates the hood and runs upgrade achievements.
 */
using UnityEngine;
using EZData;
using EndlessRace.Cars;
using EndlessRace.Garage;
using EndlessRace.Garage.GUI;

namespace EndlessRace.Contexts
{
    public class CarStagesContext : BaseContext
    {
        private RootGarage _root;

        private readonly Property<int> _privateSelectedStageProperty = new Property<int>();

        private readonly Property<int> _privateMaxSelectedStageProperty = new Property<int>();

        private readonly Property<string> _privateNameProperty = new Property<string>();

        private readonly Property<string> _privateSpriteProperty = new Property<string>();

        private readonly Property<string> _privateDescriptionProperty = new Property<string>();

        private readonly Property<int> _privatePriceProperty = new Property<int>();

        private readonly Property<int> _privateUnblockPriceProperty = new Property<int>();

        private readonly Property<bool> _privateIsBuyStageActiveProperty = new Property<bool>();

        private readonly Property<bool> _privateIsUpgradeLeftBtnActiveProperty = new Property<bool>();

        private readonly Property<bool> _privateIsUpgradeRightBtnActiveProperty = new Property<bool>();

        private readonly Property<bool> _privateIsUnblockStageActiveProperty = new Property<bool>();

        private readonly Property<bool> privateIsInstallStageActiveProperty = new Property<bool>();

        public CarStagesContext(RootGarage root)
        {
            _root = root;
        }

        public Property<int> SelectedStageProperty
        {
            get { return _privateSelectedStageProperty; }
        }

        public int SelectedStage
        {
            get { return SelectedStageProperty.GetValue(); }

            // Stages outside 1..MaxSelectedStage are not stored, yet the arrow checks below still
            // run on the rejected value: with Max 5 at stage 5, OnStageRight passes 6 and only
            // turns the right arrow off; at stage 1, OnStageLeft passes 0 and turns the left arrow
            // off.
            set
            {
                if (value > 0 && value <= MaxSelectedStage)
                {
                    SelectedStageProperty.SetValue(value);
                    // Order matters: UpdateBuyButton may set UnblockPrice, which overwrites this
                    // single-stage Price when the selected stage is past the bought one.
                    UpdateStagePrice(value);
                    UpdateBuyButton(value);
                    // Both arrows are switched on first and then off by the edge checks, e.g.
                    // stage 1 of 5 ends with only the right arrow on.
                    IsUpgradeLeftBtnActive = true;
                    IsUpgradeRightBtnActive = true;
                }
                if (value < 2)
                {
                    IsUpgradeLeftBtnActive = false;
                }
                if (value >= MaxSelectedStage)
                {
                    IsUpgradeRightBtnActive = false;
                }
            }
        }

        /// <summary>
        /// Looks up the price row for the car and stage and copies the column of the active upgrade
        /// type; if no row is found, or the type matches none of the four cases, Price keeps its
        /// previous value.
        /// </summary>
        void UpdateStagePrice(int stageId)
        {
            var stagePrice = _root.ModelStagePrice.QueryStagePrice(_root.PlayerCarUI.UpgradableCar, stageId);
            if (stagePrice != null)
            {
                switch (_root.UpgradeTypesUI.ActiveType)
                {
                    case UpgradeContext.Types.Engine:
                        Price = stagePrice.Engine;
                        break;
                    case UpgradeContext.Types.Suspension:
                        Price = stagePrice.Suspension;
                        break;
                    case UpgradeContext.Types.Transmission:
                        Price = stagePrice.Transmission;
                        break;
                    case UpgradeContext.Types.Body:
                        Price = stagePrice.Body;
                        break;
                }
            }
        }

        /// <summary>
        /// Each case reads the bought stage for its type and sets the button state; when the
        /// selected stage is beyond it, UnblockPrice becomes the difference of two sums queried
        /// from stage 1, one up to the selected stage and one up to one below the bought stage,
        /// e.g. bought 3 and selected 5 queries 1..5 and 1..2.
        /// </summary>
        void UpdateBuyButton(int selectedStage)
        {
            switch (_root.UpgradeTypesUI.ActiveType) {
                case UpgradeContext.Types.Engine:
                    var buyedStageEngine = _root.CarBuyedStagesUI.CarBuyedStages.Engine;
                    UpdateBuyButtonStates(selectedStage, buyedStageEngine);
                    if (selectedStage > buyedStageEngine)
                    {
                        var stagesSum = _root.ModelStagePrice.QueryStagePriceSum(_root.PlayerCarUI.UpgradableCar, 1, selectedStage).Engine;
                        var buyedStagesSum = _root.ModelStagePrice.QueryStagePriceSum(_root.PlayerCarUI.UpgradableCar, 1, buyedStageEngine - 1).Engine;
                        UnblockPrice = stagesSum - buyedStagesSum;
                    }
                    break;
                case UpgradeContext.Types.Suspension:
                    var buyedStageSuspension = _root.CarBuyedStagesUI.CarBuyedStages.Suspension;
                    UpdateBuyButtonStates(selectedStage, buyedStageSuspension);
                    if (selectedStage > buyedStageSuspension)
                    {
                        var stagesSum = _root.ModelStagePrice.QueryStagePriceSum(_root.PlayerCarUI.UpgradableCar, 1, selectedStage).Suspension;
                        var buyedStagesSum = _root.ModelStagePrice.QueryStagePriceSum(_root.PlayerCarUI.UpgradableCar, 1, buyedStageSuspension - 1).Suspension;
                        UnblockPrice = stagesSum - buyedStagesSum;
                    }
                    break;
                case UpgradeContext.Types.Transmission:
                    var buyedStageTransmission = _root.CarBuyedStagesUI.CarBuyedStages.Transmission;
                    UpdateBuyButtonStates(selectedStage, buyedStageTransmission);
                    if (selectedStage > buyedStageTransmission)
                    {
                        var stagesSum = _root.ModelStagePrice.QueryStagePriceSum(_root.PlayerCarUI.UpgradableCar, 1, selectedStage).Transmission;
                        var buyedStagesSum = _root.ModelStagePrice.QueryStagePriceSum(_root.PlayerCarUI.UpgradableCar, 1, buyedStageTransmission - 1).Transmission;
                        UnblockPrice = stagesSum - buyedStagesSum;
                    }
                    break;
                case UpgradeContext.Types.Body:
                    var buyedStageBody = _root.CarBuyedStagesUI.CarBuyedStages.Body;
                    UpdateBuyButtonStates(selectedStage, buyedStageBody);
                    if (selectedStage > buyedStageBody)
                    {
                        var stagesSum = _root.ModelStagePrice.QueryStagePriceSum(_root.PlayerCarUI.UpgradableCar, 1, selectedStage).Body;
                        var buyedStagesSum = _root.ModelStagePrice.QueryStagePriceSum(_root.PlayerCarUI.UpgradableCar, 1, buyedStageBody - 1).Body;
                        UnblockPrice = stagesSum - buyedStagesSum;
                    }
                    break;
            }
        }

        /// <summary>
        /// Turns on exactly one of the three buttons. OnBuy stores SelectedStage + 1 as bought, so
        /// the bought value is the next stage to buy: below it the stage is owned and install
        /// shows, equal to it buy shows, above it unblock shows.
        /// </summary>
        private void UpdateBuyButtonStates(int selectedStage, int buyedStage)
        {
            if (selectedStage < buyedStage)
            {
                IsInstallStageActive = true;
                IsBuyStageActive = false;
                IsUnblockStageActive = false;
            } else
            {
                if (selectedStage > buyedStage)
                {
                    IsUnblockStageActive = true;
                    IsInstallStageActive = false;
                    IsBuyStageActive = false;
                } else
                {
                    IsBuyStageActive = true;
                    IsUnblockStageActive = false;
                    IsInstallStageActive = false;
                }
            }
        }

        public Property<int> MaxSelectedStageProperty
        {
            get { return _privateMaxSelectedStageProperty; }
        }

        public int MaxSelectedStage
        {
            get { return MaxSelectedStageProperty.GetValue(); }

            set { MaxSelectedStageProperty.SetValue(value); }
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

        public Property<string> SpriteProperty
        {
            get { return _privateSpriteProperty; }
        }

        public string Sprite
        {
            get { return SpriteProperty.GetValue(); }

            set { SpriteProperty.SetValue(value); }
        }

        public Property<string> DescriptionProperty
        {
            get { return _privateDescriptionProperty; }
        }

        public string Description
        {
            get { return DescriptionProperty.GetValue(); }

            set { DescriptionProperty.SetValue(value); }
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

        public Property<int> UnblockPriceProperty
        {
            get { return _privateUnblockPriceProperty; }
        }

        public int UnblockPrice
        {
            get { return UnblockPriceProperty.GetValue(); }

            // Also copies the value into Price, which OnBuy checks and charges, so unblocking
            // charges the whole multi-stage total.
            set
            {
                UnblockPriceProperty.SetValue(value);
                Price = value;
            }
        }

        public Property<bool> IsBuyStageActiveProperty
        {
            get { return _privateIsBuyStageActiveProperty; }
        }

        public bool IsBuyStageActive
        {
            get { return IsBuyStageActiveProperty.GetValue(); }

            set { IsBuyStageActiveProperty.SetValue(value); }
        }

        public Property<bool> IsUpgradeLeftBtnActiveProperty
        {
            get { return _privateIsUpgradeLeftBtnActiveProperty; }
        }

        public bool IsUpgradeLeftBtnActive
        {
            get { return IsUpgradeLeftBtnActiveProperty.GetValue(); }

            set { IsUpgradeLeftBtnActiveProperty.SetValue(value); }
        }

        public Property<bool> IsUpgradeRightBtnActiveProperty
        {
            get { return _privateIsUpgradeRightBtnActiveProperty; }
        }

        public bool IsUpgradeRightBtnActive
        {
            get { return IsUpgradeRightBtnActiveProperty.GetValue(); }

            set { IsUpgradeRightBtnActiveProperty.SetValue(value); }
        }

        public Property<bool> IsUnblockStageActiveProperty
        {
            get { return _privateIsUnblockStageActiveProperty; }
        }

        public bool IsUnblockStageActive
        {
            get { return IsUnblockStageActiveProperty.GetValue(); }

            set { IsUnblockStageActiveProperty.SetValue(value); }
        }

        public Property<bool> IsInstallStageActiveProperty
        {
            get { return privateIsInstallStageActiveProperty; }
        }

        public bool IsInstallStageActive
        {
            get { return IsInstallStageActiveProperty.GetValue(); }

            set { IsInstallStageActiveProperty.SetValue(value); }
        }

        /// <summary>
        /// Goes through the setter, so the range check, price refresh and button update all run.
        /// </summary>
        public void OnStageLeft()
        {
            SelectedStage--;
        }

        public void OnStageRight()
        {
            SelectedStage++;
        }

        public void OnBuy()
        {
            // Checked on the first call and again on the confirmed re-entry.
            if (_root.ModelSettings.Money < Price)
            {
                _root.NotEnoughMoneyUI.Show();
                return;
            }

            if (_root.ConfirmDialogUI.IsConfirmed)
            {
                _root.ModelSettings.Money = _root.ModelSettings.Money - Price;
                // The stored value is the next stage to buy, e.g. buying stage 2 stores 3, after
                // which UpdateBuyButtonStates treats stage 2 as owned and offers install.
                int incrSelectedStage = SelectedStage + 1;
                _root.ModelCarBuyedStages.QueryUpdateBuyedStage(_root.PlayerCarUI.UpgradableCar, _root.UpgradeTypesUI.ActiveType, incrSelectedStage);
                // The bought stage is installed before the stage list and progress bars are
                // refreshed.
                OnInstallStage();
                _root.UpgradeTypesUI.UpdateStages();
                _root.CarUpgradeProgressBarsUI.UpdateProgressBars();
                _root.ModelAchievement.MakeFirstUpgrade();
            } else
            {
                _root.ConfirmDialogUI.Title = Localization.Localize("Do you want to proceed?");
                _root.ConfirmDialogUI.Text = Localization.Localize("Do you want to buy Stage " + SelectedStage);
                // The dialog is shown by setting IsVisible, and its callback is this method, so
                // confirming re-enters it with IsConfirmed true.
                _root.ConfirmDialogUI.IsVisible = true;
                _root.ConfirmDialogUI.OnConfirmedCallback = OnBuy;
            }
        }

        /// <summary>
        /// Stores SelectedStage as the installed stage for the active type, updates the hood for
        /// that stage, then runs the upgrade achievement checks; installing charges no money.
        /// </summary>
        public void OnInstallStage()
        {
            _root.ModelCarInstalledUpgrades.QueryUpdateInstalledStage(
                _root.PlayerCarUI.UpgradableCar,
                _root.UpgradeTypesUI.ActiveType,
                SelectedStage
            );
            _root.ModelCarHood.InstallHood(_root.PlayerCarUI.SelectedCar, SelectedStage);
            _root.ModelAchievement.UpgradeToMaximumOneParameterOfYourCar(_root.PlayerCarUI.SelectedCar);
            _root.ModelAchievement.UpgradeToTheMaximumOneOfYourCar(_root.PlayerCarUI.SelectedCar);
            _root.ModelAchievement.UpgradeToTheMaximumAllYourCars();
            _root.ModelAchievement.UpgradeToTheMaximum2YourCars();
            _root.ModelAchievement.UpgradeToTheMaximum3YourCars();
            _root.ModelAchievement.UpgradeAnyCarParameterTo5Stage(_root.PlayerCarUI.SelectedCar);
            _root.ModelAchievement.UpgradeAllCarParametersTo5Stage(_root.PlayerCarUI.SelectedCar);
            _root.ModelAchievement.UpgradeEngineToMaximumOneOfYourCars(_root.PlayerCarUI.SelectedCar);
        }
    }
}

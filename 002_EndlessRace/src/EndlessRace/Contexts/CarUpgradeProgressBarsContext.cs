/*
 * Computes fill values for three upgrade bars (acceleration, steering and speed) of the upgradable
 * car. Each value is the base stat plus the per-stage gain times the stage times a per-car factor,
 * scaled by 0.01. UpdateProgressBars must run first: it loads the base and upgrade parameters,
 * fills every bar set with the installed stages' values and stores those values in currentParams.
 * SetNewCurrentLevel then previews a level of the active upgrade type, moving the Increase bar
 * when the new value is not lower and the UpgradableCar bar when it is not higher. Stars comes
 * from the selected car's bought stages.
 */
using EndlessRace.Cars;
using EndlessRace.Garage.GUI;
using EZData;

namespace EndlessRace.Contexts
{
    public class CarUpgradeProgressBarsContext : Context
    {
        /// <summary>
        /// Maps a raw stat to a bar fill, so a stat of 75 becomes 0.75.
        /// </summary>
        private const float Factor = 0.01f;
        private RootGarage _root;

        /// <summary>
        /// Loaded only in UpdateProgressBars and read by every SetNewCurrentLevel* method, so those
        /// methods depend on UpdateProgressBars having run for the current car.
        /// </summary>
        private CarUpgradeProgressBarsModel.QuerySet upgradeParams;
        private CarUpgradeProgressBars baseParams;
        /// <summary>
        /// Holds the installed stages' values, which each preview is compared against; only
        /// UpdateProgressBars changes it.
        /// </summary>
        private CarUpgradeProgressBars currentParams = new CarUpgradeProgressBars();

        /// <summary>
        /// Last raw, unscaled value computed by the matching SetNewCurrentLevel* method.
        /// </summary>
        private float CurrentSpeed;
        private float CurrentAcceleration;
        private float CurrentSteering;

        private CarUpgradeProgressBars initialCarUpgradeProgress;
        private CarUpgradeProgressBars currentCarUpgradeProgress;

        /// <summary>
        /// UpgradableCar bars take a previewed value only when it is at most the installed one.
        /// Previewing a downgrade lowers them, while previewing an upgrade leaves them at the
        /// installed value.
        /// </summary>
        private readonly Property<float> _privateUpgradableCarSpeedProperty = new Property<float>();
        private readonly Property<float> _privateUpgradableCarAccelerationProperty = new Property<float>();
        private readonly Property<float> _privateUpgradableCarSteeringProperty = new Property<float>();

        /// <summary>
        /// Increase bars take a previewed value only when it is at least the installed one.
        /// </summary>
        private readonly Property<float> _privateSpeedIncreaseProperty = new Property<float>();
        private readonly Property<float> _privateAccelerationIncreaseProperty = new Property<float>();
        private readonly Property<float> _privateSteeringIncreaseProperty = new Property<float>();

        /// <summary>
        /// Decrease bars are set only by UpdateProgressBars, and always to the installed value.
        /// </summary>
        private readonly Property<float> _privateSpeedDecreaseProperty = new Property<float>();
        private readonly Property<float> _privateAccelerationDecreaseProperty = new Property<float>();
        private readonly Property<float> _privateSteeringDecreaseProperty = new Property<float>();

        private readonly Property<float> _privateStarsProperty = new Property<float>();

        public CarUpgradeProgressBarsContext(RootGarage root)
        {
            _root = root;
        }

        public Property<float> UpgradableCarSpeedProperty
        {
            get { return _privateUpgradableCarSpeedProperty; }
        }

        public float UpgradableCarSpeed
        {
            get { return UpgradableCarSpeedProperty.GetValue(); }
            set { UpgradableCarSpeedProperty.SetValue(value); }
        }

        public Property<float> UpgradableCarAccelerationProperty
        {
            get { return _privateUpgradableCarAccelerationProperty; }
        }

        public float UpgradableCarAcceleration
        {
            get { return UpgradableCarAccelerationProperty.GetValue(); }
            set { UpgradableCarAccelerationProperty.SetValue(value); }
        }

        public Property<float> UpgradableCarSteeringProperty
        {
            get { return _privateUpgradableCarSteeringProperty; }
        }

        public float UpgradableCarSteering
        {
            get { return UpgradableCarSteeringProperty.GetValue(); }
            set { UpgradableCarSteeringProperty.SetValue(value); }
        }

        public Property<float> SpeedIncreaseProperty
        {
            get { return _privateSpeedIncreaseProperty; }
        }

        public float SpeedIncrease
        {
            get { return SpeedIncreaseProperty.GetValue(); }
            set { SpeedIncreaseProperty.SetValue(value); }
        }

        public Property<float> AccelerationIncreaseProperty
        {
            get { return _privateAccelerationIncreaseProperty; }
        }

        public float AccelerationIncrease
        {
            get { return AccelerationIncreaseProperty.GetValue(); }
            set { AccelerationIncreaseProperty.SetValue(value); }
        }

        public Property<float> SteeringIncreaseProperty
        {
            get { return _privateSteeringIncreaseProperty; }
        }

        public float SteeringIncrease
        {
            get { return SteeringIncreaseProperty.GetValue(); }
            set { SteeringIncreaseProperty.SetValue(value); }
        }

        public Property<float> SpeedDecreaseProperty
        {
            get { return _privateSpeedDecreaseProperty; }
        }

        public float SpeedDecrease
        {
            get { return SpeedDecreaseProperty.GetValue(); }
            set { SpeedDecreaseProperty.SetValue(value); }
        }

        public Property<float> AccelerationDecreaseProperty
        {
            get { return _privateAccelerationDecreaseProperty; }
        }

        public float AccelerationDecrease
        {
            get { return AccelerationDecreaseProperty.GetValue(); }
            set { AccelerationDecreaseProperty.SetValue(value); }
        }

        public Property<float> SteeringDecreaseProperty
        {
            get { return _privateSteeringDecreaseProperty; }
        }

        public float SteeringDecrease
        {
            get { return SteeringDecreaseProperty.GetValue(); }
            set { SteeringDecreaseProperty.SetValue(value); }
        }

        public Property<float> StarsProperty
        {
            get { return _privateStarsProperty; }
        }

        public float Stars
        {
            get { return StarsProperty.GetValue(); }
            set { StarsProperty.SetValue(value); }
        }

        /// <summary>
        /// Refreshes everything for the upgradable car; call it before any SetNewCurrentLevel and
        /// again whenever the car or its installed stages change.
        /// </summary>
        public void UpdateProgressBars()
        {
            var upgradableCar = _root.PlayerCarUI.UpgradableCar;
            upgradeParams = _root.ModelCarUpgradeProgressBars.QueryCarUpgradeParamters(upgradableCar);
            baseParams = _root.ModelCarUpgradeProgressBars.QueryInitialCarUpgradeProgressBars(upgradableCar);
            // The exhaust bonus is folded into base acceleration, so every engine level computed
            // later includes it.
            baseParams.Acceleration += _root.ModelCarExhaust.GetAccelerationForUpgradeProgressBars(upgradableCar);
            var progressBarsValues = currentParams;
            progressBarsValues.Acceleration =
            progressBarsValues.Steering =
            progressBarsValues.Speed = 0.0f;

            // These run while currentParams holds zeroed stats, so they always fill the Increase
            // bars, which are copied to the other bars below.
            SetNewCurrentLevelEngine(upgradeParams.InstalledEngineStage);
            SetNewCurrentLevelSuspension(upgradeParams.InstalledSuspensionStage);
            SetNewCurrentLevelTransmission(upgradeParams.InstalledTransmissionStage);

            // Stores the installed values as the reference for later previews.
            currentParams.Acceleration = CurrentAcceleration;
            currentParams.Steering = CurrentSteering;
            currentParams.Speed = CurrentSpeed;

            // Copies the Increase bars set above into the UpgradableCar and Decrease bars, so all
            // three bar sets start equal at the installed level.
            var value = AccelerationIncrease;
            UpgradableCarAcceleration = value;
            AccelerationDecrease = value;

            value = SteeringIncrease;
            UpgradableCarSteering = value;
            SteeringDecrease = value;

            value = SpeedIncrease;
            UpgradableCarSpeed = value;
            SpeedDecrease = value;

            // Stars uses SelectedCar, while the bars above use UpgradableCar.
            var buyedStages = _root.ModelCarBuyedStages.QueryStages(_root.PlayerCarUI.SelectedCar);

            // Sums the four bought stage counts and subtracts 4; for example, 4 + 3 + 3 + 3 - 4 =
            // 9 gives 9 / 9 = 1 star.
            var allStages = buyedStages.Engine + buyedStages.Suspension + buyedStages.Transmission + buyedStages.Body - 4;
            Stars = allStages / 9;
        }

        /// <summary>
        /// Scales a raw stat by Factor without clamping, so a stat above 100 gives a fill above 1.
        /// </summary>
        public float ConvertToProgressBarValue(float value)
        {
            return value * Factor;
        }

        /// <summary>
        /// Sends a previewed level to the active upgrade type; a type other than engine, suspension
        /// or transmission changes no bar.
        /// </summary>
        public void SetNewCurrentLevel(int level)
        {
            switch (_root.UpgradeTypesUI.ActiveType)
            {
                case UpgradeContext.Types.Engine:
                    SetNewCurrentLevelEngine(level);
                    break;
                case UpgradeContext.Types.Suspension:
                    SetNewCurrentLevelSuspension(level);
                    break;
                case UpgradeContext.Types.Transmission:
                    SetNewCurrentLevelTransmission(level);
                    break;
            }
        }

        /// <summary>
        /// For example, base acceleration 40, base engine gain 10, level 2 and factor 1.5 give 40 +
        /// 10 * 2 * 1.5 = 70, a fill of 0.7. A value equal to the installed one passes both checks
        /// and sets both bars.
        /// </summary>
        private void SetNewCurrentLevelEngine(int level)
        {
            CurrentAcceleration = baseParams.Acceleration + baseParams.Engine * level * upgradeParams.UpBarsEngineFactor;

            if (CurrentAcceleration >= currentParams.Acceleration)
            {
                AccelerationIncrease = ConvertToProgressBarValue(CurrentAcceleration);
            }

            if (CurrentAcceleration <= currentParams.Acceleration)
            {
                UpgradableCarAcceleration = ConvertToProgressBarValue(CurrentAcceleration);
            }
        }

        /// <summary>
        /// Applies the engine method's rule to steering, using the suspension gain and factor.
        /// </summary>
        private void SetNewCurrentLevelSuspension(int level)
        {
            CurrentSteering = baseParams.Steering + baseParams.Suspension * level * upgradeParams.UpBarsSuspensionFactor;
            if (CurrentSteering >= currentParams.Steering)
            {
                SteeringIncrease = ConvertToProgressBarValue(CurrentSteering);
            }
            if (CurrentSteering <= currentParams.Steering)
            {
                UpgradableCarSteering = ConvertToProgressBarValue(CurrentSteering);
            }
        }

        /// <summary>
        /// Applies the same rule to speed, using the transmission gain and factor; the CurrentSpeed
        /// written here is what UpdateProgressBars copies into currentParams.
        /// </summary>
        private void SetNewCurrentLevelTransmission(int level)
        {
            CurrentSpeed = baseParams.Speed + baseParams.Transmission * level * upgradeParams.UpBarsTransmissionFactor;
            if (CurrentSpeed >= currentParams.Speed)
            {
                SpeedIncrease = ConvertToProgressBarValue(CurrentSpeed);
            }
            if (CurrentSpeed <= currentParams.Speed)
            {
                UpgradableCarSpeed = ConvertToProgressBarValue(CurrentSpeed);
            }
        }
    }
}

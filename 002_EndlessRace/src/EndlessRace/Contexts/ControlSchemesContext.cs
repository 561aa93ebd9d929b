/*
 * Drives the control settings screen: a table of six control schemes between two stub rows, plus a
 * steering sensitivity value. Each row's State marks it as a stub, an inactive choice or the one
 * active choice. The constructor marks the row that matches the saved scheme, and selecting an
 * inactive row moves the active mark to it and updates the shown description. The chosen scheme is
 * written to settings only when SaveSelectedControlScheme is called, while sensitivity is written
 * as soon as the property changes. Both also update the live player controllers when a player is
 * active.
 */
using EZData;

namespace EndlessRace.Contexts
{

    /// <summary>
    /// One row of the scheme table. State holds one of the Stub, Inactive or Active codes below,
    /// and Sprite takes the scheme's enum name.
    /// </summary>
    public class ControlSchemesTableItem : Context
    {
        /// <summary>
        /// Plain integer codes compared against State; rows are told apart by these values, not by
        /// their position.
        /// </summary>
        public static readonly int Stub = 1;
        public static readonly int Inactive = 2;
        public static readonly int Active = 3;

        private readonly Property<PlayerSettingsModel.Controls> _privateControlSchemeProperty = new Property<PlayerSettingsModel.Controls>();
		public Property<PlayerSettingsModel.Controls> ControlSchemeProperty { get { return _privateControlSchemeProperty; } }
		public PlayerSettingsModel.Controls ControlScheme { get { return ControlSchemeProperty.GetValue();} set { ControlSchemeProperty.SetValue( value );}}

		private readonly Property<string> _privateDescriptionProperty = new Property<string>();
		public Property<string> DescriptionProperty { get { return _privateDescriptionProperty; } }
		public string Description { get { return DescriptionProperty.GetValue();} set { DescriptionProperty.SetValue( value );}}

		private readonly Property<string> _privateDescription2Property = new Property<string>();
		public Property<string> Description2Property { get { return _privateDescription2Property; } }
		public string Description2 { get { return Description2Property.GetValue();} set { Description2Property.SetValue( value );}}

		private readonly Property<string> _privateDescription3Property = new Property<string>();
		public Property<string> Description3Property { get { return _privateDescription3Property; } }
		public string Description3 { get { return Description3Property.GetValue();} set { Description3Property.SetValue( value );}}

		private readonly Property<string> privateSpriteProperty = new Property<string>();
		public Property<string> SpriteProperty { get { return privateSpriteProperty; } }
		public string Sprite { get { return SpriteProperty.GetValue();} set { SpriteProperty.SetValue( value );}}

		private readonly Property<string> _privateNameProperty = new Property<string>();
		public Property<string> NameProperty { get { return _privateNameProperty; } }
		public string Name { get { return NameProperty.GetValue();} set { NameProperty.SetValue( value );}}

		private readonly Property<bool> _privateIsTiltSchemeProperty = new Property<bool>();
		/// <summary>
		/// Set true only on the three gyro rows; the wheel and button rows leave it at its default.
		/// </summary>
		public Property<bool> IsTiltSchemeProperty { get { return _privateIsTiltSchemeProperty; } }
		public bool IsTiltScheme { get { return IsTiltSchemeProperty.GetValue();} set { IsTiltSchemeProperty.SetValue( value );}}

		private readonly Property<int> _privateStateProperty = new Property<int>();
		public Property<int> StateProperty { get { return _privateStateProperty; } }
		public int State { get { return StateProperty.GetValue();} set { StateProperty.SetValue( value );}}

		
    }
    
    public class ControlSchemesContext : BaseVisibilityContext
    {
        /// <summary>
        /// Common root that supplies the settings model this screen reads from and writes to.
        /// </summary>
        private readonly EndlessRace.Common.IRootCommonContext _root;

        private readonly Collection<ControlSchemesTableItem> _privateControlsTable = new Collection<ControlSchemesTableItem>();
		public Collection<ControlSchemesTableItem> ControlsTable { get { return _privateControlsTable; } }

        /// <summary>
        /// Holds the active row's Description and is updated whenever the active row changes.
        /// </summary>
        private readonly Property<string> _privateDescriptionProperty = new Property<string>();
		public Property<string> DescriptionProperty { get { return _privateDescriptionProperty; } }
		public string Description { get { return DescriptionProperty.GetValue();} set { DescriptionProperty.SetValue( value );}}

        // Current session data
        private PlayerSettingsModel.Controls selectedControlScheme;
        private float selectedSteeringSensitivity;
        
        /// <summary>
        /// Bound sensitivity value; its OnChange handler saves it to the settings.
        /// </summary>
        private readonly Property<float> _privateSteeringSensitivityProperty = new Property<float>();
		public Property<float> SteeringSensitivityProperty { get { return _privateSteeringSensitivityProperty; } }
		public float SteeringSensitivity { get { return SteeringSensitivityProperty.GetValue();} set { SteeringSensitivityProperty.SetValue( value );}}

        #region Constructor
        public ControlSchemesContext(EndlessRace.Common.IRootCommonContext root)
        {
            _root = root;
            
            ControlsTable.OnSelectionChange += OnSelectControlSchemeTableItem;
            
            // Stub rows carry only an empty sprite and the Stub state, and the selection and reset
            // logic skips them.
            ControlsTable.Add(new ControlSchemesTableItem {Sprite=string.Empty, State=ControlSchemesTableItem.Stub });

            // A row starts Active when its scheme equals the saved one, and Inactive otherwise.
            ControlsTable.Add(new ControlSchemesTableItem
            {
                ControlScheme = PlayerSettingsModel.Controls.TiltThrottleRBreakL,
                Description = "Brake left",
                Description2 = "Acceleration right",
                Description3 = "Gyro steering",
                Sprite = PlayerSettingsModel.Controls.TiltThrottleRBreakL.ToString(),
                State = _root.ModelSettings.ControlScheme == PlayerSettingsModel.Controls.TiltThrottleRBreakL ? ControlSchemesTableItem.Active : ControlSchemesTableItem.Inactive,
                Name = "Gyroscope",
				IsTiltScheme = true
            });

            ControlsTable.Add(new ControlSchemesTableItem
            {
                ControlScheme = PlayerSettingsModel.Controls.TiltAutoAccelerateBreak,
                Description = "Auto accelerate",
                Description2 = "Brake center",
                Description3 = "Gyro steering",
                Sprite = PlayerSettingsModel.Controls.TiltAutoAccelerateBreak.ToString(),
                State = _root.ModelSettings.ControlScheme == PlayerSettingsModel.Controls.TiltAutoAccelerateBreak ? ControlSchemesTableItem.Active : ControlSchemesTableItem.Inactive,
                Name = "Auto accelerate",
				IsTiltScheme = true
            });

            ControlsTable.Add(new ControlSchemesTableItem
            {
                ControlScheme = PlayerSettingsModel.Controls.TiltThrottleLBreakR,
                Description = "Brake right",
                Description2 = "Acceleration left",
                Description3 = "Gyro steering",
                Sprite = PlayerSettingsModel.Controls.TiltThrottleLBreakR.ToString(),
                State = _root.ModelSettings.ControlScheme == PlayerSettingsModel.Controls.TiltThrottleLBreakR ? ControlSchemesTableItem.Active : ControlSchemesTableItem.Inactive,
                Name = "Gyroscope (Inverse)",
				IsTiltScheme = true
            });

            ControlsTable.Add(new ControlSchemesTableItem
            {
                ControlScheme = PlayerSettingsModel.Controls.SteeringWheelRThrottleBreakL,
                Description = "Accelerate bottom left",
                Description2 = "Brake top left",
                Description3 = Localization.Localize("Steering wheel right"),
                Sprite = PlayerSettingsModel.Controls.SteeringWheelRThrottleBreakL.ToString(),
                State = _root.ModelSettings.ControlScheme == PlayerSettingsModel.Controls.SteeringWheelRThrottleBreakL ? ControlSchemesTableItem.Active : ControlSchemesTableItem.Inactive,
                Name = "Right Wheel",
            });

            ControlsTable.Add(new ControlSchemesTableItem
            {
                ControlScheme = PlayerSettingsModel.Controls.SteeringWheelLThrottleBreakR,
                Description = "Accelerate bottom right",
                Description2 = "Brake top right",
                Description3 = "Steering wheel left",
                Sprite = PlayerSettingsModel.Controls.SteeringWheelLThrottleBreakR.ToString(),
                State = _root.ModelSettings.ControlScheme == PlayerSettingsModel.Controls.SteeringWheelLThrottleBreakR? ControlSchemesTableItem.Active : ControlSchemesTableItem.Inactive,
                Name = "Left Wheel",
            });

			ControlsTable.Add(new ControlSchemesTableItem
            {
                ControlScheme = PlayerSettingsModel.Controls.AutoAccelerateLRArrowsBreak,
                Description = "Auto accelerate",
                Description2 = "Brake center",
                Description3 = "Steering on screen sides",
                Sprite = PlayerSettingsModel.Controls.AutoAccelerateLRArrowsBreak.ToString(),
                State = _root.ModelSettings.ControlScheme == PlayerSettingsModel.Controls.AutoAccelerateLRArrowsBreak ? ControlSchemesTableItem.Active : ControlSchemesTableItem.Inactive,
                Name = "Buttons",
            });

            ControlsTable.Add(new ControlSchemesTableItem {Sprite=string.Empty, State=ControlSchemesTableItem.Stub });

            // Copies the active row's description. If the saved scheme matches none of the rows,
            // Description is not assigned here.
            foreach(var item in ControlsTable.Items)
            {
                if (item.State == ControlSchemesTableItem.Active)
                    Description = item.Description;
            }

            // From here on, every change to SteeringSensitivity runs
            // SteeringSensitivityPropertyChanged.
            _privateSteeringSensitivityProperty.OnChange += SteeringSensitivityPropertyChanged;
        }
        #endregion

        #region Destructor
        /// <summary>
        /// The finalizer empties the table when the garbage collector reclaims the context.
        /// </summary>
        ~ControlSchemesContext()
        {
            ControlsTable.Clear();
        }
        #endregion

        #region Event Handles
        public void OnSelectControlSchemeTableItem()
        {
            // Reacts only to an inactive row; choosing a stub or the row that is already active
            // leaves everything as it is.
            if (ControlsTable.SelectedItem != null && ControlsTable.SelectedItem.State == ControlSchemesTableItem.Inactive)
            {
                // Resets every non-stub row to Inactive, so exactly one row is Active once the
                // selected row is marked below.
                foreach (var item in ControlsTable.Items)
                {
                    if (item.State == ControlSchemesTableItem.Stub)
                        continue;
                    item.State = ControlSchemesTableItem.Inactive;
                }
                Description = ControlsTable.SelectedItem.Description;
                ControlsTable.SelectedItem.State = ControlSchemesTableItem.Active;
                // Logs the choice by row name through the settings model; the scheme itself is not
                // saved here.
                _root.ModelSettings.ButtonClickLogged("control scheme: " + ControlsTable.SelectedItem.Name);
            }
        }

        // Save settings
     	public void SaveSelectedControlScheme()
        {
            // Saves the selected row's scheme; with no selection, the saved scheme is left
            // unchanged.
            if (ControlsTable.SelectedItem != null)
            {
                // Writes to the settings model first, so the controllers switch to the value the
                // settings now hold.
                _root.ModelSettings.ControlScheme = ControlsTable.SelectedItem.ControlScheme;
                if (Player.IsActive())
                {
                    // Switches the running player's controllers to the newly saved scheme at once.
                    Player.controllers.Switch( _root.ModelSettings.ControlScheme );
                }
            }
        }

        // Change Steering sensitivity setting and save it
        public void SteeringSensitivityPropertyChanged()
        {
            // Negative values are ignored and not saved.
            if(SteeringSensitivity >= 0)
            {
                _root.ModelSettings.SteeringSensitivity = SteeringSensitivity;
                // Applied to the running player's controllers only when one is active; otherwise
                // only the setting changes.
                if (Player.IsActive())
                {
                    // Controllers take a whole number, so 2.7 is applied as 2 while the settings
                    // keep 2.7.
                    Player.controllers.sensivity = (int)SteeringSensitivity;
                }
            }
        }
        #endregion

        public override void Show()
        {
            // Loads the saved sensitivity into the bound value before the screen shows.
            SteeringSensitivity = _root.ModelSettings.SteeringSensitivity;

            // Selects the first row whose scheme equals the saved one and stops there.
            for (var i = 0; i < ControlsTable.Count; i++)
            {
                if(ControlsTable.GetItem(i).ControlScheme == _root.ModelSettings.ControlScheme)
                {
                    ControlsTable.SelectItem(i);
                    break;
                }
            }

            // Made visible only after the value and the selection are in place.
            base.Show();
        }
    }


}

/*
 * Holds the pause menu's observable state for EZData bindings and switches among the settings,
 * controls and assists panels of the root context. Each value is a Property object, exposed both
 * as the Property itself and as a plain property that reads through GetValue and writes through
 * SetValue. ShowMenuButtons and HideMenuButtons turn the four shared buttons on or off together.
 * Each On* handler hides the other two panels, shows its own, saves the selected control scheme
 * and sets a localized section title. PauseGameContext and PauseGarageContext override these
 * virtual methods to add their own buttons and flow.
 */
using EndlessRace.Common;
using EZData;
using UnityEngine;

namespace EndlessRace.Contexts {
    /// <summary>
    /// Base for the game and garage pause contexts; subclasses call these methods through base
    /// after doing their own work.
    /// </summary>
    public class PauseContext : Context {
        /// <summary>
        /// Set once at construction; every panel method reaches ControlSchemesUI, SettingsUI and
        /// AssistsUI through it without a null check.
        /// </summary>
        protected readonly IRootCommonContext _root;

        public PauseContext(IRootCommonContext root) {
            _root = root;
        }

        #region Observable args

        /// <summary>
        /// Each backing Property is readonly and created inline, so a binding can hold one
        /// reference for the context's whole lifetime.
        /// </summary>
        private readonly Property<bool> _privateLogoProperty = new Property<bool>();

        public Property<bool> LogoProperty {
            get { return _privateLogoProperty; }
        }

        /// <summary>
        /// The menu methods write the plain properties, and each write goes through SetValue on the
        /// matching Property.
        /// </summary>
        public bool Logo {
            get { return LogoProperty.GetValue(); }
            set { LogoProperty.SetValue(value); }
        }


        private readonly Property<bool> _privateQuitRunProperty = new Property<bool>();

        public Property<bool> QuitRunProperty {
            get { return _privateQuitRunProperty; }
        }

        public bool QuitRun {
            get { return QuitRunProperty.GetValue(); }
            set { QuitRunProperty.SetValue(value); }
        }


        private readonly Property<bool> _privateRestartProperty = new Property<bool>();

        public Property<bool> RestartProperty {
            get { return _privateRestartProperty; }
        }

        public bool Restart {
            get { return RestartProperty.GetValue(); }
            set { RestartProperty.SetValue(value); }
        }


        private readonly Property<bool> _privateResumeProperty = new Property<bool>();

        public Property<bool> ResumeProperty {
            get { return _privateResumeProperty; }
        }

        public bool Resume {
            get { return ResumeProperty.GetValue(); }
            set { ResumeProperty.SetValue(value); }
        }


        private readonly Property<bool> _privateSettingsProperty = new Property<bool>();

        public Property<bool> SettingsProperty {
            get { return _privateSettingsProperty; }
        }

        public bool Settings {
            get { return SettingsProperty.GetValue(); }
            set { SettingsProperty.SetValue(value); }
        }


        private readonly Property<bool> _privateSteeringProperty = new Property<bool>();

        public Property<bool> SteeringProperty {
            get { return _privateSteeringProperty; }
        }

        public bool Steering {
            get { return SteeringProperty.GetValue(); }
            set { SteeringProperty.SetValue(value); }
        }


        private readonly Property<bool> _privateAssistProperty = new Property<bool>();

        public Property<bool> AssistProperty {
            get { return _privateAssistProperty; }
        }

        public bool Assist {
            get { return AssistProperty.GetValue(); }
            set { AssistProperty.SetValue(value); }
        }


        private readonly Property<bool> _privateIsBackButtonProperty = new Property<bool>();

        public Property<bool> IsBackButtonProperty {
            get { return _privateIsBackButtonProperty; }
        }

        public bool IsBackButton {
            get { return IsBackButtonProperty.GetValue(); }
            set { IsBackButtonProperty.SetValue(value); }
        }


        private readonly Property<bool> _privateIsHelpProperty = new Property<bool>();

        public Property<bool> IsHelpProperty {
            get { return _privateIsHelpProperty; }
        }

        public bool IsHelp {
            get { return IsHelpProperty.GetValue(); }
            set { IsHelpProperty.SetValue(value); }
        }


        /// <summary>
        /// Holds already-localized title text rather than a key; SetCurrentSectionText does the
        /// translation.
        /// </summary>
        private readonly Property<string> _privateCurrentSectionProperty = new Property<string>();

        public Property<string> CurrentSectionProperty {
            get { return _privateCurrentSectionProperty; }
        }

        public string CurrentSection {
            get { return CurrentSectionProperty.GetValue(); }
            set { CurrentSectionProperty.SetValue(value); }
        }

        #endregion

        /// <summary>
        /// True only when all four shared buttons are on. It is computed on each read and has no
        /// Property of its own.
        /// </summary>
        public bool IsMenuButtonsVisible {
            get {
                return Settings && Steering && Assist && IsHelp;
            }
        }

        public delegate void OnHidePauseMenuDelegate();

        /// <summary>
        /// A public delegate field rather than an event, so holders can replace or invoke it
        /// directly; it may be null, and PauseGarageContext checks for that before calling it.
        /// </summary>
        public OnHidePauseMenuDelegate OnHidePauseMenu;

        #region Methods

        /// <summary>
        /// Covers only the shared buttons; subclasses set their own and then call this.
        /// </summary>
        public virtual void ShowMenuButtons() {
            Settings = true;
            Steering = true;
            Assist = true;
            IsHelp = true;
        }

        public virtual void HideMenuButtons() {
            Settings = false;
            Steering = false;
            Assist = false;
            IsHelp = false;
        }

        /// <summary>
        /// The other panels are hidden before this one is shown, and the control scheme is saved on
        /// every switch, even if the controls panel was never open.
        /// </summary>
        public virtual void OnAssists() {
            _root.ControlSchemesUI.Hide();
            _root.SettingsUI.Hide();
            _root.AssistsUI.Show();
            _root.ControlSchemesUI.SaveSelectedControlScheme();
            SetCurrentSectionText("ASSISTS");
        }

        public virtual void OnControls() {
            _root.AssistsUI.Hide();
            _root.SettingsUI.Hide();
            _root.ControlSchemesUI.Show();
            _root.ControlSchemesUI.SaveSelectedControlScheme();
            SetCurrentSectionText("CONTROLS");
        }

        public virtual void OnSettings() {
            _root.ControlSchemesUI.Hide();
            _root.AssistsUI.Hide();
            _root.SettingsUI.Show();
            _root.ControlSchemesUI.SaveSelectedControlScheme();
            SetCurrentSectionText("SETTINGS");

            // Subscribed here and removed in OnBackButton. Removed first, so opening settings twice
            // without going back keeps one handler.
            _root.SettingsUI.LanguageTable.OnSelectionChange -= OnLanguageChanged;
            _root.SettingsUI.LanguageTable.OnSelectionChange += OnLanguageChanged;
        }

        /// <summary>
        /// Stores the localized result, so a language change needs a new call; OnLanguageChanged
        /// makes that call for the settings title.
        /// </summary>
        public void SetCurrentSectionText(string text) {
            CurrentSection = Localization.Localize(text);
        }

        /// <summary>
        /// Subscribed in OnSettings and removed in OnBackButton.
        /// </summary>
        public void OnLanguageChanged() {
            SetCurrentSectionText("SETTINGS");
        }

        public virtual void OnBackButton() {
            // The scheme is saved before the panels are hidden.
            _root.ControlSchemesUI.SaveSelectedControlScheme();
            _root.ControlSchemesUI.Hide();
            _root.SettingsUI.Hide();
            _root.AssistsUI.Hide();
            SetCurrentSectionText(string.Empty);
            IsBackButton = false;

            // Pairs with the subscription in OnSettings; removing a handler that isn't attached
            // has no effect.
            _root.SettingsUI.LanguageTable.OnSelectionChange -= OnLanguageChanged;
        }

        #endregion
    }
}

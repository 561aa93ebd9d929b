/*
 * Holds bindable IsSurvayMode and IsUpgradeMode flags for the garage and ends the Survay mode
 * through OnSurvayQuit.
 */
using EndlessRace.Garage.GUI;
using EZData;
using UnityEngine;

namespace EndlessRace.Contexts
{
    public class QuitFromModesContext : Context
    {
        private RootGarage _root;
        public QuitFromModesContext(RootGarage root)
        {
            _root = root;
        }

        private readonly Property<bool> _privateIsSurvayModeProperty = new Property<bool>();
        public Property<bool> IsSurvayModeProperty {get{return _privateIsSurvayModeProperty;}}
        public bool IsSurvayMode {get{return IsSurvayModeProperty.GetValue();} set{IsSurvayModeProperty.SetValue(value);}}

        private readonly Property<bool> _privateIsUpgradeModeProperty = new Property<bool>();
        public Property<bool> IsUpgradeModeProperty {get{return _privateIsUpgradeModeProperty;}}
        public bool IsUpgradeMode {get{return IsUpgradeModeProperty.GetValue();} set{IsUpgradeModeProperty.SetValue(value);}}

        /// <summary>
        /// Clears the action buttons' IsSurvay flag and this context's own flag before switching
        /// the camera into its move-to-position state, so the buttons and this panel leave the mode
        /// together; IsUpgradeMode is left as it is.
        /// </summary>
        public void OnSurvayQuit()
        {
            _root.ActionButtonsUI.IsSurvay = false;
            IsSurvayMode = false;
           CameraToPosition.Instance.GetComponent<CameraToPosition>().SetMoveToPosState();
        }
    }
}

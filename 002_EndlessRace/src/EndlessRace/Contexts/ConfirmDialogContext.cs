/*
 * Confirmation dialog that runs a stored callback when the player confirms. It adds a bindable
 * confirmed flag and confirm-button text on top of BaseDialog.
 */
using EZData;


namespace EndlessRace.Contexts
{

    public class ConfirmDialogContext : BaseDialog
    {
        public delegate void OnConfirmedDelegate();
        private OnConfirmedDelegate runOnConfirmed;
        
        private readonly Property<bool> _privateIsConfirmedProperty = new Property<bool>();
        public Property<bool> IsConfirmedProperty
        {
            get { return _privateIsConfirmedProperty; }
        }
        public bool IsConfirmed
        {
            get { return IsConfirmedProperty.GetValue(); }
            set { IsConfirmedProperty.SetValue(value); }
        }
        
        /// <summary>
        /// Write-only; each assignment replaces the previous callback.
        /// </summary>
        public OnConfirmedDelegate OnConfirmedCallback
        {
            set { runOnConfirmed = value; }
        }

        private readonly Property<string> _privateButtonConfirmTextProperty = new Property<string>();
        public Property<string> ButtonConfirmTextProperty
        {
            get { return _privateButtonConfirmTextProperty; }
        }
        public string ButtonConfirmText
        {
            get { return ButtonConfirmTextProperty.GetValue(); }
            set { ButtonConfirmTextProperty.SetValue(value); }
        }

        public void OnConfirmed()
        {
            // IsConfirmed is true only while the callback runs. Hiding goes through IsVisible
            // directly, so Hide overrides and OnHideCallback do not run.
            IsConfirmed = true;
            IsVisible = false;
            runOnConfirmed();
            IsConfirmed = false;
        }
    }
}

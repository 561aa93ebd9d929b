/*
 * One-button information dialog: Show sets the button caption and then the title and text, and
 * OnOk closes it through Hide.
 */
using EZData;


namespace EndlessRace.Contexts
{
    
    public class InfoDialogContext : BaseDialog
    {
        private readonly Property<string> _privateButtonTextProperty = new Property<string>();
        public Property<string> ButtonTextProperty
        {
            get { return _privateButtonTextProperty; }
        }
        public string ButtonText
        {
            get { return ButtonTextProperty.GetValue(); }
            set { ButtonTextProperty.SetValue(value); }
        }
        
        /// <summary>
        /// A two-argument call on an InfoDialogContext binds here rather than to BaseDialog.Show,
        /// so the caption resets to OK.
        /// </summary>
        public void Show(string title, string text, string buttonText = "OK")
        {
            ButtonText = buttonText;
            base.Show(title, text);
        }

        public void OnOk()
        {
            Hide();
        }
    }

}

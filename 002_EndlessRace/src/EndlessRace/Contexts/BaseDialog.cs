/*
 * Dialog context that pairs bindable Title and Text strings with the show and hide behaviour of
 * BaseVisibilityContext, filling both before the dialog becomes visible.
 */
using EZData;


namespace EndlessRace.Contexts
{

    public class BaseDialog : BaseVisibilityContext
    {

        private readonly Property<string> _privateTitleProperty = new Property<string>();
        public Property<string> TitleProperty
        {
            get { return _privateTitleProperty; }
        }
        public string Title
        {
            get { return TitleProperty.GetValue(); }
            set { TitleProperty.SetValue(value); }
        }

        private readonly Property<string> _privateTextProperty = new Property<string>();
        public Property<string> TextProperty
        {
            get { return _privateTextProperty; }
        }
        public string Text
        {
            get { return TextProperty.GetValue(); }
            set { TextProperty.SetValue(value); }
        }
        
        public virtual void Show(string title, string text)
        {
            Title = title;
            Text  = text;
            // base.Show is a non-virtual call, so a subclass override of the parameterless Show
            // does not run on this path.
            base.Show();
        }
    }

}

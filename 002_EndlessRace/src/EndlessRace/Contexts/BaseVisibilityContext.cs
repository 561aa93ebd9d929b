/*
 * Visibility state for UI contexts: one bindable bool backs IsVisible, IsActive and the read-only
 * IsHidden. Show and Hide flip that bool and then run an optional callback. Subclasses override
 * Show and Hide to do work around the flag and usually finish by calling these base versions.
 */
using EZData;


namespace EndlessRace.Contexts
{

    public abstract class BaseVisibilityContext : BaseContext
    {
        private readonly Property<bool> privateIsVisibleProperty = new Property<bool>();
        public Property<bool> IsVisibleProperty
        {
            get { return privateIsVisibleProperty; }
        }
        public bool IsVisible
        {
            get { return IsVisibleProperty.GetValue(); }
            set { IsVisibleProperty.SetValue(value); }
        }

        /// <summary>
        /// Reads and writes the same flag as IsVisible.
        /// </summary>
        public bool IsActive
        {
            get { return IsVisibleProperty.GetValue(); }
            set { IsVisibleProperty.SetValue(value); }
        }

        public bool IsHidden
        {
            get { return !IsVisibleProperty.GetValue(); }
        }

        /// <summary>
        /// Plain delegate fields, invoked after the flag changes; when one is null, nothing runs.
        /// </summary>
        public System.Action OnShowCallback;
        public System.Action OnHideCallback;

        public virtual void OnHide()
        {
            Hide();
        }

        public virtual void Show()
        {
            IsVisible = true;
            if (OnShowCallback != null)
                OnShowCallback();
        }

        public virtual void Hide()
        {
            IsVisible = false;
            if (OnHideCallback != null)
                OnHideCallback();
        }

        /// <summary>
        /// Makes the context visible without invoking OnShowCallback.
        /// </summary>
        public void InvertHide()
        {
            IsVisible = true;
        }
    }

}

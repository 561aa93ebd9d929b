/*
 * Variant of the localize component that resolves keys through UnitsConverter.LocalizeKey instead
 * of plain localization, filling label text, input default text or sprite names.
 */
using UnityEngine;

/// <summary>
/// Localization component. Attach to labels or sprites.
/// </summary>

[AddComponentMenu("NGUI/UI/Localize")]
[RequireComponent(typeof(UIWidget))]
public class UIUnitsLocalize : MonoBehaviour
{
	/// <summary>
	/// Localization key.
	/// </summary>

	public string key;

	/// <summary>
	/// Language applied last; it stays empty until the first Localize, and OnLocalize compares it
	/// to skip repeats.
	/// </summary>
	string mLanguage;
	bool mStarted = false;

	/// <summary>
	/// Localize the widget again when the language has changed.
	/// </summary>

	void OnLocalize (Localization loc) { if (mLanguage != loc.currentLanguage) Localize(); }

	/// <summary>
	/// Localize the widget on enable, but only if it has been started already.
	/// </summary>

	void OnEnable () { if (mStarted && Localization.instance != null) Localize(); }

	/// <summary>
	/// Localize the widget on start.
	/// </summary>

	void Start ()
	{
		mStarted = true;
		if (Localization.instance != null) Localize();
	}

	/// <summary>
	/// Localize the widget.
	/// </summary>

	public void Localize ()
	{
		Localization loc = Localization.instance;
		UIWidget w = GetComponent<UIWidget>();
        UILabel lbl = w as UILabel;
    	UISprite sp = w as UISprite;

		// Only on the first run with no key set does the label's current text become the key.
		if (string.IsNullOrEmpty(mLanguage) && string.IsNullOrEmpty(key) && lbl != null)
			key = lbl.text;

		string val = string.IsNullOrEmpty(key) ? string.Empty : UnitsConverter.instance.LocalizeKey(key);

	    if (lbl != null)
	    {
	        UIInput input = NGUITools.FindInParents<UIInput>(lbl.gameObject);

	        // A label that is its input's own label gets the value as the input's default text
	        // instead.
	        if (input != null && input.label == lbl)
	        {
				input.defaultText = val;
	        } else {
	            lbl.text = val;
	        }
	    }
	    else if (sp != null)
        {
            // For sprites the localized value is used as a sprite name, and the sprite is then
            // made pixel perfect.
            sp.spriteName = val;
            sp.MakePixelPerfect();
	    }

        mLanguage = loc.currentLanguage;
	}
}

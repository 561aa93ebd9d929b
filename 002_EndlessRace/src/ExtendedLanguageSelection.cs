/*
 * Language picker that leaves the base list unpopulated and, on selection, selects the matching
 * settings item and passes that item's Localization language name to the base handler.
 */
using EndlessRace.Common;

public class ExtendedLanguageSelection : LanguageSelection
{
	private ViewModelCommon viewModelGarage;

	public ViewModelCommon ViewModelGarage
	{
		get
		{
			// Finds the ViewModelCommon in the scene once and caches it.
			if (viewModelGarage == null)
			{
				viewModelGarage =
					FindObjectOfType(typeof (ViewModelCommon)) as ViewModelCommon;
			}
			return viewModelGarage;
		}
	}

	protected override void UpdateList()
	{
		
	}

	protected override void OnLanguageSelection(string language)
	{
		foreach (var languageItem in ViewModelGarage.RootCommon.SettingsUI.Languages.Items)
		{
			if (languageItem.Language == language)
			{
				ViewModelGarage.RootCommon.SettingsUI.Languages.SelectItem(languageItem.Index);
				// The item's Index must be valid for Localization.instance.languages too.
				base.OnLanguageSelection(Localization.instance.languages[languageItem.Index].name);
			}
		}
	}
}

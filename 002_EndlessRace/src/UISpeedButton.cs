/*
 * Toggle for speed units in which "on" means not miles per hour. A click passes the chosen unit to
 * the scene's UnitsConverter when one exists and stores it in the common settings.
 */
using UnityEngine;

public class UISpeedButton : MonoBehaviour
{
	public EndlessRace.Common.ViewModelCommon ViewModel;
	UIToggleButton toggle;
	UnitsConverter units;
	
	void Start()
	{
		if(ViewModel == null)
			ViewModel = FindObjectOfType (typeof(EndlessRace.Common.ViewModelCommon)) as EndlessRace.Common.ViewModelCommon;

		toggle = gameObject.GetComponent<UIToggleButton>();
		toggle.on = !ViewModel.RootCommon.ModelSettings.IsMilesPerHour;

        units = FindObjectOfType(typeof(UnitsConverter)) as UnitsConverter;
	}
	
	void OnClick()
	{
        // Inverted mapping: toggle on gives isMilesPerHour false, toggle off gives true.
        bool isMilesPerHour = !toggle.on;

        if (units != null)
        {
            units.AcceptSettingsFlag(isMilesPerHour);
        }

        ViewModel.RootCommon.ModelSettings.IsMilesPerHour = isMilesPerHour;
	}
}

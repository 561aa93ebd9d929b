/*
 * Binds a toggle button to the traction-assist setting: it starts from the stored value, and each
 * click stores the toggle state and, while a player car is active, applies it at once to the
 * current car.
 */
using UnityEngine;

public class UITractionAssitToggleController : MonoBehaviour
{
	public EndlessRace.Common.ViewModelCommon ViewModel;
	UIToggleButton toggle;

	void Start()
	{
        FindCommonViewModel();
        toggle = gameObject.GetComponent<UIToggleButton>();
		toggle.on = ViewModel.RootCommon.ModelSettings.TractionAssist;
	}

	void Reset()
	{
		FindCommonViewModel();
	}

	void OnClick()
	{
		bool state = toggle.on;
		ViewModel.RootCommon.ModelSettings.TractionAssist = state;

        // With no active car only the stored setting changes.
        if (PlayerCar.IsActive())
            PlayerCar.current.SetAssist(state);

    }

    void FindCommonViewModel()
	{
		if(ViewModel == null)
			ViewModel = FindObjectOfType (typeof(EndlessRace.Common.ViewModelCommon)) as EndlessRace.Common.ViewModelCommon;
	}
}

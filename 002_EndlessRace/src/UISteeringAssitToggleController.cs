/*
 * Binds a toggle button to the steering-assist setting: it starts from the stored value, and each
 * click stores the toggle state and, while a player is active, applies it at once to the lane
 * control.
 */
using UnityEngine;

public class UISteeringAssitToggleController : MonoBehaviour
{
	public EndlessRace.Common.ViewModelCommon ViewModel;
	UIToggleButton toggle;

	void Reset()
	{
		FindCommonViewModel();
	}
	
	void Start()
	{	
        FindCommonViewModel();
        toggle = gameObject.GetComponent<UIToggleButton>();
		toggle.on = ViewModel.RootCommon.ModelSettings.SteeringAssist;
	}

	void OnClick()
	{
		bool state = toggle.on;
		ViewModel.RootCommon.ModelSettings.SteeringAssist = state;

        // With no active player only the stored setting changes.
        if (Player.IsActive())
            Player.lane.SetAssist(state);
        
    }
	
	void FindCommonViewModel()
	{
		if(ViewModel == null)
			ViewModel = FindObjectOfType (typeof(EndlessRace.Common.ViewModelCommon)) as EndlessRace.Common.ViewModelCommon;
	}
}

/*
 * Keeps a toggle button and the share-statistics setting in step both ways: the toggle starts from
 * the stored setting, a click writes the toggle state into the setting, and setting-change
 * notifications move the toggle back.
 */
using UnityEngine;

public class UIShareStatisticsToggleController : MonoBehaviour 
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
		ViewModel.RootCommon.ModelSettings.OnShareStatisticsChanged += OnShareStatisticsChanged;
		toggle = gameObject.GetComponent<UIToggleButton>();
		toggle.on = ViewModel.RootCommon.ModelSettings.IsShareStatistics;
	}

	void OnClick()
	{
		ViewModel.RootCommon.ModelSettings.IsShareStatistics = toggle.on;
	}
	
	void FindCommonViewModel()
	{
		if(ViewModel == null)
			ViewModel = FindObjectOfType (typeof(EndlessRace.Common.ViewModelCommon)) as EndlessRace.Common.ViewModelCommon;
	}
	
	/// <summary>
	/// UIToggleButton.on only swaps its panels and raises no event, so this update does not write
	/// back into the setting.
	/// </summary>
	void OnShareStatisticsChanged(bool state)
	{
		toggle.on = state;
	}
}

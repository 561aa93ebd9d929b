/*
 * Removes any SpringPanel on this object whenever the garage reports a level upgrade, which ends a
 * running spring move of this panel.
 */
using System;
using UnityEngine;
using EndlessRace.Contexts;

public class PurgeSpringOnRefill : MonoBehaviour
{
	public ViewModelGarage ViewModel;

	private void PrepareViewModel()
	{
		ViewModel = (FindObjectOfType(typeof(ViewModelGarage)) as ViewModelGarage);
	}

	private void Reset()
	{
		PrepareViewModel();
	}

	private void Awake()
	{
		if (ViewModel == null)
		{
			PrepareViewModel();
		}
	}

	private void Start()
	{
		// Subscribed in Start, after Awake has found the view model. Both event arguments are
		// ignored.
		ViewModel.RootGarage.UpgradeSelectTableUI.OnLevelUpgrade += delegate(int carId, FlyToPedestalPoint.States state)
		{
			SpringPanel springPanel = base.gameObject.GetComponent<SpringPanel>();
			if (springPanel != null)
			{
				UnityEngine.Object.Destroy(springPanel);
			}
		};
	}
}

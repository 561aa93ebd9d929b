/*
 * A click on this wheels buy button selects the table row named by its parent object, then starts
 * that wheels purchase.
 */
using UnityEngine;

public class WheelsBuyButtonController : MonoBehaviour
{
	public ViewModelGarage ViewModel;

	private void Reset()
	{
		InitViewModel();
	}

	private void Start()
	{
		InitViewModel();
	}

	private void InitViewModel()
	{
		if (ViewModel == null)
		{
			ViewModel = (FindObjectOfType(typeof(ViewModelGarage)) as ViewModelGarage);
		}
	}

	private void OnClick()
	{
		// The parent's name must be an integer such as "2", or int.Parse throws.
		ViewModel.RootGarage.WheelsUI.Table.SelectItem(int.Parse(transform.parent.name));
		ViewModel.RootGarage.WheelsUI.OnBuyTableItem();
	}
}

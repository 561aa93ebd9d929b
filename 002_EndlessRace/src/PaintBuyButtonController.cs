/*
 * A click on this paint buy button selects the table row named by its parent object, then starts
 * that paint purchase.
 */
using UnityEngine;

public class PaintBuyButtonController : MonoBehaviour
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
			ViewModel = FindObjectOfType(typeof(ViewModelGarage)) as ViewModelGarage;
		}
	}

	private void OnClick()
	{
		// The parent GameObject's name must be an integer such as "3", or int.Parse throws.
		string name = transform.parent.name;
		ViewModel.RootGarage.PaintUI.Table.SelectItem(int.Parse(name));
		ViewModel.RootGarage.PaintUI.OnBuyTableItem();
	}
}

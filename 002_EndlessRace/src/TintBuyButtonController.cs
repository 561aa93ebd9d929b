/*
 * A click on this tint buy button selects the row named by its parent object, then starts the tint
 * purchase.
 */
using UnityEngine;

public class TintBuyButtonController : MonoBehaviour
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
		// The parent's name must parse as an integer.
		ViewModel.RootGarage.TintUI.Table.SelectItem(int.Parse(transform.parent.name));
		ViewModel.RootGarage.TintUI.OnBuyTableItem();
	}
}

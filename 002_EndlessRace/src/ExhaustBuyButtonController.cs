/*
 * Buy button inside an exhaust list row: on click, the row's name is parsed as its integer id,
 * that row is selected in the exhaust table, and the buy handler runs.
 */
using UnityEngine;


public class ExhaustBuyButtonController : MonoBehaviour {

	public ViewModelGarage ViewModel;

	void Reset(){
		InitViewModel();
	}

	void Start(){
		InitViewModel();
	}

	void InitViewModel(){
		if(ViewModel==null){
			ViewModel = FindObjectOfType(typeof(ViewModelGarage)) as ViewModelGarage;
		}
	}


	void OnClick(){
		var listItem = transform.parent;
		var id = listItem.name;

		ViewModel.RootGarage.ExhaustUI.Table.SelectItem(int.Parse(id));
		ViewModel.RootGarage.ExhaustUI.OnBuyTableItem();
	}

}

/*
 * Keeps the More Games and TapJoy buttons in the garage shown only while the car list is visible,
 * polling that flag every frame.
 */
using UnityEngine;

/// <summary>
/// Класс обработчик видимости кнопок "Больше игр" и TapJoy в гараже:
/// кнопки показываются, только когда виден список автомобилей.
/// </summary>
public class MoreGamesEveryplayButtonsController : MonoBehaviour {
    public MoreGamesEveryplayButtonsController()
	{
	}
	
	/// <summary>
	/// Filled from the scene in Start if it was left unset on the component.
	/// </summary>
	public ViewModelGarage ViewModel;

	public GameObject MoreGamesButton;
	public GameObject TapJoyButton;
	
	private void InitViewModel(){
		if (ViewModel == null)
		{
			ViewModel = FindObjectOfType (typeof(ViewModelGarage)) as ViewModelGarage;
		}
	}

	void Start () {
		MoreGamesButton.SetActive (true);
		TapJoyButton.SetActive (true);
		InitViewModel ();
	}

	void Update () {
		if (ViewModel.RootGarage.PlayerCarUI.IsCarsTableVisible) {
			// SetActive is called only when the state differs; if either button is off, both are
			// turned on together, and the branch below turns both off the same way.
			if(!MoreGamesButton.activeSelf || !TapJoyButton.activeSelf){
				MoreGamesButton.SetActive(true);
				TapJoyButton.SetActive (true);
			}
		}
		
		if (!ViewModel.RootGarage.PlayerCarUI.IsCarsTableVisible) {
			if(MoreGamesButton.activeSelf || TapJoyButton.activeSelf){
				MoreGamesButton.SetActive(false);
				TapJoyButton.SetActive (false);
			}
		}
	}
}

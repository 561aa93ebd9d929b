/*
 * Edits the number plate of the selected car through a static Instance set in Awake. SetCarNumber
 * loads the saved number, or "123", into TempNumberString, the label and the car's number meshes.
 * OnSubmit previews typed text on the meshes only, and SaveCarNumber stores TempNumberString in
 * PlayerPrefs and reloads. IsNumbersIdentical compares the pending text with the stored one.
 */
using UnityEngine;

public class UICarNumberController : MonoBehaviour
{
	public UILabel CarNumberLabel;
	public UIInput CarNumberInput;

	public static UICarNumberController Instance;

	public string TempNumberString;

	private void Awake()
	{
		Instance = this;
	}

	public bool IsNumbersIdentical
	{
		get
		{
			// Car ids are 1-based, so id 1 reads CarsInfo[0].
			var curCarInfo = PlayerCarModel.Instance.CarsInfo[ViewModelGarage.Instance.RootGarage.PlayerCarUI.SelectedCar.Id-1];
			return (TempNumberString == PlayerPrefs.GetString("CarNumber" + curCarInfo.CarId));

		}
	}
	
	public void SetCarNumber()
	{
        // Returns quietly while the garage view model or selection isn't ready.
        if (ViewModelGarage.Instance == null) return;
        if (ViewModelGarage.Instance.RootGarage.PlayerCarUI.SelectedCar == null) return;
		var curCarInfo = PlayerCarModel.Instance.CarsInfo[ViewModelGarage.Instance.RootGarage.PlayerCarUI.SelectedCar.Id - 1];
        string carNumber = PlayerPrefs.HasKey("CarNumber" + curCarInfo.CarId) ? PlayerPrefs.GetString("CarNumber" + curCarInfo.CarId) : "123";
        TempNumberString = carNumber;
        CarNumberLabel.text = carNumber;
		foreach (var label in curCarInfo.NumberMeshes)
			label.text = carNumber;
		
	}

	public void SaveCarNumber()
	{
		// Keys by the selected car's Id, while reads use CarsInfo CarId; a saved value is found
		// only when the two agree.
		PlayerPrefs.SetString("CarNumber" + ViewModelGarage.Instance.RootGarage.PlayerCarUI.SelectedCar.Id, TempNumberString);
		SetCarNumber();
	}

	public void OnSubmit(string carNumberString)
	{
		TempNumberString = carNumberString;
		var curCarInfo = PlayerCarModel.Instance.CarsInfo[ViewModelGarage.Instance.RootGarage.PlayerCarUI.SelectedCar.Id - 1];
		foreach (var label in curCarInfo.NumberMeshes)
			label.text = TempNumberString;
	}
}

/*
 * Scene-wide access point that sets the car name and type labels from localization keys; Instance
 * is assigned in Awake, so it is null before that runs.
 */
using UnityEngine;

public class UICarNameController : MonoBehaviour
{
	public UILabel CarNameLabel;

	public UILabel CarTypeLabel;

	public static UICarNameController Instance;

	private void Awake()
	{
		UICarNameController.Instance = this;
	}

	public void SetCarNameString(string carNameString, string carTypeString)
	{
		this.CarNameLabel.text = Localization.Localize(carNameString);
		this.CarTypeLabel.text = Localization.Localize(carTypeString);
	}
}

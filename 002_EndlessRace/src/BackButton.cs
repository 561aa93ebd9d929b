/*
 * Returns to the garage scene when the attached UI element is clicked.
 */
using UnityEngine;

public class BackButton : MonoBehaviour
{
	void OnClick()
	{
		LoadingController.LoadLevel("GarageScene", false);
	}
}

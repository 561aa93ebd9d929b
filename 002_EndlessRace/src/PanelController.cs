/*
 * A click activates the assigned target panel GameObject.
 */
using UnityEngine;

public class PanelController : MonoBehaviour
{
	public GameObject TargetPanel;

	private void OnClick()
	{
		TargetPanel.SetActive(true);
	}
}

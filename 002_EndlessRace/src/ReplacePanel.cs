/*
 * Swaps panels in two steps. A click forwards OnClick to a motion button and arms a flag. A later
 * OnPanelHides message then turns off the parent panel, activates the replacement panel, and
 * clicks its motion button and the optional extra button.
 */
using UnityEngine;

public class ReplacePanel : MonoBehaviour
{
	public GameObject targetActivateMotionButton;

	public GameObject targetDisabledPanel;

	public GameObject targetDisabledPanelActivateMotionButton;

	public GameObject targetDisabledButton;

	public GameObject parentPanelToDisable;

	private bool _buttonClicked;

	protected virtual void OnClick()
	{
			if (targetActivateMotionButton != null)
			{
				targetActivateMotionButton.SendMessage("OnClick");
				_buttonClicked = true;
			}
	}

	protected virtual void OnPanelHides()
	{
		// Without a prior click the hide message does nothing, and the flag is cleared so each
		// click swaps only once.
		if (_buttonClicked)
		{
			if (parentPanelToDisable != null)
			{
				parentPanelToDisable.SetActive(false);
			}
			if (targetDisabledPanel != null)
			{
				targetDisabledPanel.gameObject.SetActive(true);
				targetDisabledPanelActivateMotionButton.SendMessage("OnClick");
				if (targetDisabledButton != null)
				{
					targetDisabledButton.SendMessage("OnClick");
				}
			}
			else
			{
				Debug.LogWarning("Set target disabled panel");
			}
			_buttonClicked = false;
		}
	}
}

/*
 * On click, copies this object's five panel-swap references onto the ReplacePanel of BackButton,
 * so the shared back button later swaps to the panels this object names.
 */
using UnityEngine;

public class SetupBackButton : MonoBehaviour
{
	public GameObject BackButton;

	public GameObject targetActivateMotionButton;

	public GameObject targetDisabledPanel;

	public GameObject targetDisabledPanelActivateMotionButton;

	public GameObject targetDisabledButton;

	public GameObject parentPanelToDisable;

	private void OnClick()
	{
		// BackButton must carry a ReplacePanel, and the assignments below overwrite any targets it
		// already held.
		ReplacePanel replacePanel = (ReplacePanel)this.BackButton.GetComponent(typeof(ReplacePanel));
		replacePanel.targetActivateMotionButton = this.targetActivateMotionButton;
		replacePanel.targetDisabledPanel = this.targetDisabledPanel;
		replacePanel.targetDisabledPanelActivateMotionButton = this.targetDisabledPanelActivateMotionButton;
		replacePanel.targetDisabledButton = this.targetDisabledButton;
		replacePanel.parentPanelToDisable = this.parentPanelToDisable;
	}
}

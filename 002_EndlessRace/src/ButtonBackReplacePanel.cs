/*
 * Replace panel for the back button that, after the base hide logic, clears its stored targets
 * once the motion button's parent is inactive.
 */
using UnityEngine;

public class ButtonBackReplacePanel : ReplacePanel
{
    protected override void OnPanelHides()
    {
        base.OnPanelHides();
        if (!targetActivateMotionButton.transform.parent.gameObject.activeSelf)
        {
            CleanFields();
        }
    }

    private void CleanFields()
    {
        targetActivateMotionButton = null;
        targetDisabledPanel = null;
        targetDisabledPanelActivateMotionButton = null;
        targetDisabledButton = null;
        parentPanelToDisable = null;
    }
}

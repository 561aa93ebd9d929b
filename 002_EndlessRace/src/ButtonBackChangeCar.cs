/*
 * Back button that runs the inherited car-change click only when Utils.IsNull holds for the four
 * target fields of the ButtonBackReplacePanel on the same object.
 */
using Assets._Common.Scripts;
using UnityEngine;

public class ButtonBackChangeCar : ChangeCar
{
	public GameObject BackArrowBackground;
	public GameObject Background;

	protected override void OnClick()
    {
        var buttonBack = GetComponent(typeof (ButtonBackReplacePanel)) as ButtonBackReplacePanel;
        if(Utils.IsNull(buttonBack.targetActivateMotionButton, buttonBack.targetDisabledButton, buttonBack.targetDisabledPanelActivateMotionButton, buttonBack.targetDisabledPanel))
        {
            base.OnClick();
        }
    }
}

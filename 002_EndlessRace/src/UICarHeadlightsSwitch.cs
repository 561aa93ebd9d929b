/*
 * Toggles the player car's headlights on click by inverting their current state.
 */
using UnityEngine;

public class UICarHeadlightsSwitch : MonoBehaviour
{
	void OnClick()
	{
		Player.carLights.SwitchHeadlight(!Player.carLights.CheckHeadlights(), false);
	}
}

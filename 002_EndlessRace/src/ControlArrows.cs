/*
 * Steering from two on-screen arrow buttons. GetSteer records which arrows are pressed and returns
 * the smoothed steer. FixedUpdate then moves that steer toward -1, 1 or 0, at rates set by attack,
 * release and the player's sensitivity. Holding both arrows freezes the steer where it is.
 */
using UnityEngine;

public class ControlArrows : ControlDefault {

	public UIButtonPressed leftArrow;
	public UIButtonPressed rightArrow;

	/// <summary>
	/// speed of arrow when pressed
	/// </summary>
	public float attack = 0.5f;
	/// <summary>
	/// speed of arrow when released
	/// </summary>
	public float release = 2;
	
	private float currentSteer;
	private bool left;
	private bool right;

	void FixedUpdate() {
		float setSteer;
		if(left && right) {
			setSteer = currentSteer;
		} else if(left) {
			setSteer = -1;
		} else if(right) {
			setSteer = 1;
		} else {
			setSteer = 0;
		}

		var setSensivity = sensivity*0.5f;
		// Growing on the same side, or starting from zero, uses attack, and easing back toward
		// zero uses release. Crossing to the other side uses attack plus release.
		var setSpeed = currentSteer*setSteer >= 0?(Mathf.Abs(setSteer) > Mathf.Abs(currentSteer)?attack:Mathf.Abs(setSteer) < Mathf.Abs(currentSteer)?release:0):attack + release;
		var step = setSpeed*setSensivity*Time.deltaTime;
		if(setSteer != currentSteer) {
			// The lerp fraction is step divided by the remaining gap, so steer moves at most step
			// per tick and lands exactly on the target once step covers the gap. For example, a
			// step of 0.05 with a gap of 1 moves it 0.05.
			currentSteer = Mathf.Lerp(currentSteer, setSteer, Mathf.Clamp01(step/Mathf.Abs(setSteer - currentSteer)));
		}
	}

	protected override void GetSteer(out float steer) {
		steer = currentSteer;
		// The pressed flags are refreshed only here, so FixedUpdate acts on the buttons as seen at
		// the last GetSteer call.
		left = right = false;
		if(leftArrow != null && leftArrow.pressed) {
			left = true;
		}
		if(rightArrow != null && rightArrow.pressed) {
			right = true;
		}
	}

}

/*
 * Steering from an on-screen wheel. The horizontal drag from the press point, relative to screen
 * width, sets the steer. The wheel sprite, found once in Start, is turned to match.
 */
using UnityEngine;

public class ControlWheel : ControlDefault {

	public UIButtonPressed wheel;
	public float wheelBase = 1f;
	public float strength = 0.5f;

	private Vector2 touchOrigin;
	private Transform sprite;

	void Start() {
		if(wheel != null) {
			var w = wheel.GetComponentInChildren<UISprite>();
			sprite = (w == null)?null:w.transform;
		} else {
			sprite = null;
		}
	}

	protected override void GetSteer(out float steer) {
		steer = 0;
		if(wheel != null && wheel.pressed) {
			steer = sensivity*8f*strength*(wheel.dragPoint.x - wheel.lastPress.x)/(Screen.width*wheelBase);
			steer = Mathf.Clamp(steer, -1, 1);
			// Squaring while keeping the sign softens small drags: a raw 0.5 becomes 0.25, and ±1
			// stays full lock.
			steer = Mathf.Sign(steer)*steer*steer;
			if(sprite != null) {
				// At full lock the sprite turns a whole revolution.
				sprite.rotation = Quaternion.Euler(0, 0, -360*steer);
			}
		}
	}
}

/*
 * Rotates a needle about its local Z axis by mapping a value from the value range onto the angle
 * range.
 */
using UnityEngine;

public class ArrowController : MonoBehaviour {

	public float angleMax = 180;
	public float angleMin = 0;


	public float valueMax = 400;
	public float valueMin = 0;

	private Transform myTransform;

	void Awake() {
		myTransform = transform;
		UpdateValue(valueMin);
	}
	
	public void UpdateValue(float newValue) {
		// With the defaults, 200 maps to 0.5 of the range and gives 90 degrees, and values outside
		// 0..400 clamp to the ends.
		var arrowAngle = Mathf.Clamp01((newValue - valueMin)/(valueMax - valueMin))*(angleMax-angleMin) + angleMin;
		myTransform.localRotation = Quaternion.Euler(0, 0, arrowAngle);
	}
}

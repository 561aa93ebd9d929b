/*
 * Resets the global time scale to normal speed when this object awakes.
 */
using UnityEngine;

public class TimeController : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		Time.timeScale = 1f;
	}
	
}

/*
 * Turns its own object off at start when the current performance setting has sparks disabled.
 */
using UnityEngine;

public class BarrelEffectsController : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		if (!PerformanceController.Instance.CurrentPerfSetting.IsSparks)
		{
			gameObject.SetActive(false);
		}
	}
}

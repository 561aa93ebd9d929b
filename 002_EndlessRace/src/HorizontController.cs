/*
 * Points the ObjectLink on this object at the player car's transform once, in Start.
 */
using UnityEngine;
using EndlessRace.Common;

public class HorizontController : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		gameObject.GetComponent<ObjectLink>().reference = PlayerCar.currentTransform;
	}
}

/*
 * Mirrors this component's enabled state onto a collider, by default the one on the same object.
 */
using UnityEngine;

public class ActivateColliderOnEnable : MonoBehaviour {

	public Collider collider;

	void Start () {
		if(collider == null) {
			collider = GetComponent<Collider>();
		}
	}

	void OnEnable () {
		collider.enabled = true;
	}

	void OnDisable () {
		collider.enabled = false;
	}
}

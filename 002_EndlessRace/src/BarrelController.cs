/*
 * Keeps references to a barrel's intact and broken child objects and can put the barrel back in
 * its intact state, with both children returned to their parent's origin and default rotation.
 */
using UnityEngine;

public class BarrelController : MonoBehaviour {
	
	public Transform defaultObject;
	public Transform brokenObject;
	
	/// <summary>
	/// Fills both fields from direct children whose names end in "New" or "Broken"; if several
	/// children match, the last one found wins.
	/// </summary>
	private void Reset() {
		foreach(Transform t in transform) {
			string name = t.name;
			if (name.EndsWith("New")) {
				defaultObject = t;
			} else if (name.EndsWith("Broken")) {
				brokenObject = t;
			}
		}
	}
	
	void ResetBarrel(Transform t, bool active) {
		t.gameObject.SetActive(active);
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
	}
	
	public void ResetBarrel() {
		if (defaultObject != null)
			ResetBarrel(defaultObject, true);
		if (brokenObject != null)
			ResetBarrel(brokenObject, false);
	}
}

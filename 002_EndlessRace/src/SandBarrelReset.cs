/*
 * Subscribes to the sibling PoolInstantiate's onInstantiate event so objects it raises get their
 * BarrelController reset, if they have one.
 */
using UnityEngine;

[RequireComponent (typeof(PoolInstantiate))]
public class SandBarrelReset : MonoBehaviour {

	public PoolInstantiate poolInstantiate;
	
	/// <summary>
	/// Unity calls Reset in the editor when the component is added or reset, filling the field
	/// automatically.
	/// </summary>
	void Reset () {
		poolInstantiate = gameObject.GetComponent<PoolInstantiate> ();
	}
	
	void Awake () {
		if (poolInstantiate != null)
			poolInstantiate.onInstantiate += delegate(GameObject go) {
				BarrelController barrelController = go.GetComponent<BarrelController> ();
				if (barrelController != null)
					barrelController.ResetBarrel ();
			};
	}
}

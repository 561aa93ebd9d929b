/*
 * Exposes this object's GameObjectPool through a static field once Start has run.
 */
using UnityEngine;

[RequireComponent(typeof(GameObjectPool))]
public class CopPoolController : MonoBehaviour {

	public static GameObjectPool pool;

	void Start () {
		pool = gameObject.GetComponent<GameObjectPool>();
	}
}

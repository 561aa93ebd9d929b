/*
 * Combines meshes for static batching after a random delay of up to two seconds, either the
 * children of this object or a listed set. For a listed set it keeps the shared mesh of the first
 * listed object that has a MeshFilter, and destroys that mesh, assets included, when this
 * component is destroyed.
 */
using UnityEngine;

public class Batcher : MonoBehaviour {
	public GameObject[] objects;
	private Mesh combinedMesh;
	public bool batchOk;
	
	void Start () {
		// The random delay spreads the Batch calls of many instances over the first two seconds.
		Invoke("Batch", Random.Range(0.0f, 2.0f));
	}
	
	public void Batch() {
		if (objects == null || objects.Length == 0) {
			batchOk = true;
			StaticBatchingUtility.Combine(gameObject);
		} else {
			batchOk = true;
			StaticBatchingUtility.Combine(objects, gameObject);
			if (batchOk) {
				for (int i = 0; i < objects.Length; i++) {
					MeshFilter f = objects[i].GetComponent<MeshFilter>();
					if (f != null) {
						combinedMesh = f.sharedMesh;
						break;
					}
				}
			}
		}
	}
	
	void OnDestroy() {
		if (combinedMesh != null) {
			DestroyImmediate(combinedMesh, true);
		}
	}
}

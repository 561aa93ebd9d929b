// A spawn spot that takes its object from a GameObjectPool instead of instantiating one, and gives it back when the spot goes.
using UnityEngine;

public class PoolInstantiate : MonoBehaviour
{
	public delegate void OnInstantiate(GameObject go);

	/// <summary>
	/// Raised with the pooled object once it is placed, so listeners can reset it from its last
	/// use.
	/// </summary>
	public event OnInstantiate onInstantiate;

	/// <summary>
	/// The pool; when unset, the GameObjectPool on the scene object named poolName (a spot inside a
	/// prefab cannot reference the scene).
	/// </summary>
	public GameObjectPool pool;
	public string poolName;

	private GameObject instance;

	void Start()
	{
		if (pool == null && !string.IsNullOrEmpty(poolName))
		{
			GameObject go = GameObject.Find(poolName);
			if (go != null)
			{
				pool = go.GetComponent<GameObjectPool>();
			}
		}
		if (pool == null)
		{
			Debug.LogWarning("No pool for " + name);
			return;
		}
		instance = pool.Get(transform.position, transform.rotation);
		if (instance != null && onInstantiate != null)
		{
			onInstantiate(instance);
		}
	}

	void OnDestroy()
	{
		if (pool != null && instance != null)
		{
			pool.Put(instance);
		}
		instance = null;
	}
}

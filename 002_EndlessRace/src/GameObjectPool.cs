/*
 * Keeps a fixed set of preallocated game objects under this transform and hands them out instead
 * of instantiating at run time. A slot is free exactly when its object is inactive, so Get
 * activates an object and Put deactivates it, with no other bookkeeping. The array and capacity
 * come from the filler during Awake. Later lookups walk only the first capacity slots, so the
 * filler must leave capacity equal to the array length.
 */
using UnityEngine;

/// <summary>
/// Pool of game objects.
/// </summary>
public class GameObjectPool : MonoBehaviour
{
	/// <summary>
	/// The pool capacity.
	/// </summary>
	public int capacity = 10;

	/// <summary>
	/// How object will be acquired from pool, random or sequential.
	/// </summary>
	public bool randomize = false;

	/// <summary>
	/// Prefix of the game objects names in the pool.
	/// </summary>
	public string namePrefix = string.Empty;
	
	// Pool
	private GameObject[] pool = null;

	/// <summary>
	/// Filler of the pool
	/// </summary>
	public IGameObjectsPoolFiller filler;

	/// <summary>
	/// Gets the pool.
	/// </summary>
	/// <value>The pool.</value>
	public GameObject[] Pool { get { return pool; } }

	/// <summary>
	/// Initialize this instance.
	/// </summary>
	void Awake ()
	{
		if (capacity < 0) {
			Debug.LogWarning("Wrong GameObjectsPool capacity (" + capacity + "), changing to 0");
			capacity = 0;
		}
		// Without a filler the pool stays empty and every Get returns null.
		if (filler == null) {
			Debug.LogWarning("No filler was specified for the pool: creating empty object");
			capacity = 0;
			pool = new GameObject[0];
		} else {
			// The filler creates the array and may change capacity through the ref parameter to
			// match what it actually built.
			filler.Fill(out pool, ref capacity);
		}
		
		Transform t = transform;
		
		for (int i = 0; i < pool.Length; i++) {
			// Deactivating marks every slot free. Each object gets a distinct name, e.g. prefix
			// "Car" and index 3 give "Car3", and becomes a child of this transform.
			pool[i].SetActive(false);
			pool[i].name = namePrefix + i;
			pool[i].transform.parent = t;
		}
	}

	/// <summary>
	/// Destroy the instance
	/// </summary>
	void OnDestroy ()
	{
		// Destroys every pooled object, including ones currently handed out.
		for (int i = 0; i < pool.Length; i++) {
			Destroy(pool[i]);
		}
		pool = null;
		capacity = 0;
	}

	/// <summary>
	/// Determines if the object at the specified index is free
	/// </summary>
	/// <returns><c>true</c> if object is free; otherwise, <c>false</c>.</returns>
	/// <param name="index">Index</param>
	public bool IsFree (int index)
	{
		// An active object counts as taken, so an object deactivated anywhere else becomes free
		// again as well.
		return !(pool [index].activeSelf);
	}

	/// <summary>
	/// Gets first free object in the pool.
	/// </summary>
	/// <returns>First free object.</returns>
	GameObject FindFirstFree ()
	{
		for (int i = 0; i < capacity; i++) {
			if (IsFree(i)) {
				return pool[i];
			}
		}
		
		return null;
	}

	/// <summary>
	/// Gets random free object in the pool.
	/// </summary>
	/// <returns>Random free object.</returns>
	GameObject FindRandomFree ()
	{
		// Works in two passes: count the free slots, then walk to a randomly chosen one. Example:
		// free slots 1, 4 and 6 give freeNumber 3, and Random.Range(0, 3) yields 0 to 2. A draw of
		// 1 drops to 0 at slot 1 and to -1 at slot 4, so pool[4] is returned.
		int freeNumber = 0;
		for (int i = 0; i < capacity; i++) {
			if (IsFree(i)) {
				freeNumber++;
			}
		}
		
		if (freeNumber == 0) {
			return null;
		}
		
		freeNumber = Random.Range(0, freeNumber);
		
		for (int i = 0; i < capacity; i++) {
			if (IsFree(i)) {
				if ((--freeNumber) < 0) {
					return pool[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Gets free object according to the policy of selecting free objects.
	/// </summary>
	/// <returns>The object.</returns>
	GameObject GetObject ()
	{
		return randomize ? FindRandomFree() : FindFirstFree();
	}

	/// <summary>
	/// Gets the free object from the pool.
	/// </summary>
	/// <returns>Free object</returns>
	public GameObject Get ()
	{
		GameObject obj = GetObject();
		
		if (obj != null) {
			// Activation is what marks the object as taken.
			obj.SetActive(true);
		}
		
		return obj;
	}

	/// <summary>
	/// Gets the free object from the pool at the specified position and with specified rotation
	/// </summary>
	/// <returns>Free object</returns>
	/// <param name="position">Position</param>
	/// <param name="rotation">Rotation</param>
	public GameObject Get (Vector3 position, Quaternion rotation)
	{
		GameObject obj = GetObject();
		
		if (obj != null) {
			Transform transf = obj.transform;
			// Position and rotation are set before activation, so the object's enable logic
			// already sees its final placement.
			transf.position = position;
			transf.rotation = rotation;
			
			obj.SetActive(true);
		}
		
		return obj;
	}

	/// <summary>
	/// Puts object back to the pool.
	/// </summary>
	/// <returns><c>true</c>, if object was back in the pool, <c>false</c> otherwise.</returns>
	/// <param name="obj">Object to put back</param>
	public bool Put (GameObject obj)
	{
		// Comparison is by reference, so an object that did not come from this pool gets false and
		// is left untouched.
		for (int i = 0; i < capacity; i++) {
			if (obj == pool[i]) {
				pool[i].SetActive(false);
				return true;
			}
		}
		
		return false;
	}
}

/*
 * Builds a pool from several prefabs, each with its own instance count, and places the instances
 * at shuffled positions so objects of different prefabs are interleaved. Fill sums the counts,
 * reports the total back as the pool capacity, shuffles an index array, and then instantiates the
 * prefabs in item order into the shuffled slots.
 */
using UnityEngine;

/// <summary>
/// Multi game objects pool filler item.
/// </summary>
[System.Serializable]
public class MultiGameObjectsPoolFillerItem {

	/// <summary>
	/// The object prefab.
	/// </summary>
	public GameObject	prefab;

	/// <summary>
	/// The number of instances needed.
	/// </summary>
	public int			count;
}

/// <summary>
/// Multi game objects pool filler.
/// </summary>
public class MultiGameObjectsPoolFiller : IGameObjectsPoolFiller {

	/// <summary>
	/// Array of instances we need to create.
	/// </summary>
	public MultiGameObjectsPoolFillerItem[] items;

	/// <summary>
	/// Fill the specified pool with instances and adjust "n" accordingly.
	/// Objects will be located in the array szuffled, not linear.
	/// </summary>
	/// <param name="pool">Pool</param>
	/// <param name="n">Number of instances</param>
	public override void Fill (out GameObject[] pool, ref int n) {
		// Calculate how many objects we need in array and initialize related array
		{
			int k = 0;
			for (int i = 0; i < items.Length; i++) {
				k += items[i].count;
			}
			
			pool = new GameObject [k];
			// Writing the total back through n keeps the pool's capacity equal to the array
			// length.
			n = k;
		}
		
		// Calculate shuffled indices of array of objects
		int[] indices = new int[pool.Length];
		
		for (int i = 0; i < indices.Length; i++) {
			indices [i] = i;
		}
		
		// Fisher–Yates shuffle: each position swaps with a random position at or after it.
		// Random.Range with ints excludes its upper bound, and the last position has nothing left
		// to swap with.
		for (int i = 0; i < indices.Length - 1; i++) {
			int randomIndex = Random.Range (i, indices.Length); // randomly selected from [i, indices.Length)
			
			int t = indices [i];
			indices [i] = indices [randomIndex];
			indices [randomIndex] = t;
		}
		
		// Create instances of prefabs
		int index = 0;
		
		for (int i = 0; i < items.Length; i++) {
			for (int j = 0; j < items [i].count; j++) {
				// Example: items A×2 and B×1 with shuffled indices [2, 0, 1] give pool[2]=A,
				// pool[0]=A and pool[1]=B.
				pool [indices [index++]] = Instantiate(items [i].prefab) as GameObject;
			}
		}
	}

	/// <summary>
	/// Destroy instance release memory
	/// </summary>
	void OnDestroy () {
		// Only the references are cleared; the prefab assets themselves are not destroyed.
		for (int i = 0; i < items.Length; i++) {
			items[i].prefab = null;
		}
		items = null;
	}
}

// Base of the components that fill a GameObjectPool: Fill makes the pool's objects and sets n to their count.
using UnityEngine;

public abstract class IGameObjectsPoolFiller : MonoBehaviour
{
	public abstract void Fill(out GameObject[] pool, ref int n);
}

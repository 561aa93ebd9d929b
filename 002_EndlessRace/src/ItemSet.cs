/*
 * Holds the prefab list from which ItemController picks an item at random.
 */
using UnityEngine;

public class ItemSet : MonoBehaviour {

    public GameObject[] objects;
		
}

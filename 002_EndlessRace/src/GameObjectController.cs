/*
 * Provides helpers for subclasses that swap child objects, such as car parts, under a parent. They
 * find a direct child by a case-insensitive name fragment, destroy it, and instantiate a
 * replacement prefab from Resources in its place.
 */
using UnityEngine;

public abstract class GameObjectController : MonoBehaviour {
			
	public void ReplaceChildGameObject(string path, string childGameObjectNamePart, GameObject parent) {
		
		GameObject currentCarObject = FindChildGameObjectByName(parent, childGameObjectNamePart); // this is internal object of current car
		
		if(currentCarObject != null) {
			// DestroyImmediate removes the old child right away, so a search straight after the
			// replacement cannot find it again. Only the first matching child is removed.
			DestroyImmediate(currentCarObject.gameObject);
		}

		AddChildGameObject(path, parent);
	}

	/// <summary>
	/// Only direct children are searched, and the first match in hierarchy order wins. With the
	/// flag false, "body" matches "Car_Body_LOD". With it true, the name must also have the same
	/// length, which amounts to a case-insensitive exact match such as "BODY".
	/// </summary>
	public GameObject FindChildGameObjectByName(GameObject parent, string partOfChildObjectName, bool isChildNameLengthEqualsParent = false) {
		
		// find child game objects int the parent game object
		foreach (Transform child in parent.transform) {
			
			bool isChildNameContainsThePartOfParentName = child.name.IndexOf(partOfChildObjectName, System.StringComparison.OrdinalIgnoreCase)>=0;
			
			// It is not important if the child name length equal the part of the parent name even when isChildNameLengthEqualsParent == false
			if(!isChildNameLengthEqualsParent && isChildNameContainsThePartOfParentName) {
				return child.gameObject;
			}
			
			// Only in case if child name length equal the part of the parent name else check the next child part of the parent name
			if(isChildNameContainsThePartOfParentName && child.name.Length == partOfChildObjectName.Length) {
				return child.gameObject;
			}

		}
		
		return null;
	}

	public void AddChildGameObject(string path, GameObject parent) {
		// The path is relative to a Resources folder, and a missing prefab only logs a warning.
		Object prefab = Resources.Load(path, typeof(GameObject));
		if (prefab != null) {
			// Encapsulate it
			GameObject child = (GameObject)Instantiate(prefab, parent.transform.position, parent.transform.rotation);
			// Only the new object and its direct children get the parent's layer. Deeper
			// descendants keep the prefab's layers.
			child.layer = parent.layer;
			foreach (Transform _child in child.transform) {
				_child.gameObject.layer = child.layer;
			}
		
			// The instance is placed at the parent's world position and rotation before parenting,
			// so it lines up with the parent.
			child.transform.parent = parent.transform;
		}
		else {
			Debug.LogWarning(path + " not found!");
		}
	}

}

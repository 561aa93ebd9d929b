// Sits beside a renderer of a traffic car and tells whether any camera sees it: Value follows the renderer's visibility messages.
using UnityEngine;

public class VisibilityPredicate : MonoBehaviour
{
	/// <summary>
	/// True from the renderer's OnBecameVisible to its OnBecameInvisible; false until first seen.
	/// </summary>
	public bool Value { get; private set; }

	void OnBecameVisible()
	{
		Value = true;
	}

	void OnBecameInvisible()
	{
		Value = false;
	}
}

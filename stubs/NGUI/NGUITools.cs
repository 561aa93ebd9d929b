// Stand-in for NGUI 2.x (Tasharen): NGUITools, the helper functions the game calls.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	/// <summary>The camera whose object is on that layer (the UI camera of that layer), or null.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
		{
			Camera cam = o as Camera;
			if (cam != null && cam.gameObject.layer == layer) return cam;
		}
		return null;
	}

	/// <summary>The component on the object or its nearest parent that has one.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	/// <summary>The active direct children of t, in order.</summary>
	internal static List<Transform> Children(Transform t)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			if (child.gameObject.activeSelf) list.Add(child);
		}
		return list;
	}
}

// Stand-in for NGUI 2.x (Tasharen): layout helpers UITable, UIGrid, UIAnchor, UIStretch and UIRoot, in pixel units centred on the screen.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Lays its active children out in one row (no caller sets columns, padding or sorting), each as wide as
/// the widest widget in it (NGUI 2.x widgets take their size from their local scale).</summary>
public class UITable : MonoBehaviour
{
	void Start()
	{
		Reposition();
	}

	public void Reposition()
	{
		float x = 0f;
		foreach (Transform t in NGUITools.Children(transform))
		{
			t.localPosition = new Vector3(x, 0f, t.localPosition.z);
			x += WidgetSize(t);
		}
	}

	/// <summary>The width of the widest widget on t or below it.</summary>
	static float WidgetSize(Transform t)
	{
		float width = 0f;
		foreach (UIWidget w in t.GetComponentsInChildren<UIWidget>())
			width = Mathf.Max(width, Mathf.Abs(w.transform.localScale.x));
		return width;
	}
}

/// <summary>Lays its active children out in one line of cellWidth cells (no caller sets maxPerLine or sorting).</summary>
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;

	void Start()
	{
		Reposition();
	}

	public void Reposition()
	{
		List<Transform> list = NGUITools.Children(transform);
		for (int i = 0; i < list.Count; i++)
		{
			Transform t = list[i];
			t.localPosition = new Vector3(cellWidth * i, 0f, t.localPosition.z);
		}
	}
}

/// <summary>Keeps its object at the screen centre (no caller sets another side) plus relativeOffset (fractions of the
/// screen size), in pixels from the screen centre.</summary>
public class UIAnchor : MonoBehaviour
{
	public Vector2 relativeOffset = new Vector2(0f, 0f);

	protected virtual void Update()
	{
		Transform t = transform;
		t.localPosition = new Vector3(relativeOffset.x * Screen.width, relativeOffset.y * Screen.height, t.localPosition.z);
	}
}

/// <summary>No caller sets a stretch style: the object keeps its scale.</summary>
public class UIStretch : MonoBehaviour
{
}

/// <summary>Root of a UI: the height in pixels the UI is laid out for (automatic: the screen's).</summary>
public class UIRoot : MonoBehaviour
{
	public int activeHeight { get { return Screen.height; } }
}

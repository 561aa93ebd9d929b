// Stand-in for NGUI 2.x (Tasharen): layout helpers UITable, UIGrid, UIAnchor, UIStretch and UIRoot, in pixel units centred on the screen.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Lays its children out in rows of `columns` cells (0: one row), each cell as big as the largest widget
/// in it (NGUI 2.x widgets take their size from their local scale) plus padding on every side.</summary>
public class UITable : MonoBehaviour
{
	public enum Direction
	{
		Down,
		Up,
	}

	public int columns;
	public Direction direction = Direction.Down;
	public Vector2 padding = new Vector2(0f, 0f);
	public bool sorted;
	public bool hideInactive = true;

	void Start()
	{
		Reposition();
	}

	public void Reposition()
	{
		List<Transform> list = NGUITools.Children(transform, sorted, hideInactive);
		int cols = columns > 0 ? columns : Mathf.Max(list.Count, 1);
		int rows = (list.Count + cols - 1) / cols;
		float[] widths = new float[cols];
		float[] heights = new float[Mathf.Max(rows, 1)];
		for (int i = 0; i < list.Count; i++)
		{
			Vector3 size = WidgetSize(list[i]);
			widths[i % cols] = Mathf.Max(widths[i % cols], size.x);
			heights[i / cols] = Mathf.Max(heights[i / cols], size.y);
		}
		for (int i = 0; i < list.Count; i++)
		{
			float x = padding.x, y = padding.y;
			for (int c = 0; c < i % cols; c++) x += widths[c] + 2f * padding.x;
			for (int r = 0; r < i / cols; r++) y += heights[r] + 2f * padding.y;
			Transform t = list[i];
			t.localPosition = new Vector3(x, direction == Direction.Down ? 0f - y : y, t.localPosition.z);
		}
	}

	static Vector3 WidgetSize(Transform t)
	{
		Vector3 size = Vector3.zero;
		foreach (UIWidget w in t.GetComponentsInChildren<UIWidget>())
		{
			Vector3 s = w.transform.localScale;
			size = new Vector3(Mathf.Max(size.x, Mathf.Abs(s.x)), Mathf.Max(size.y, Mathf.Abs(s.y)), 0f);
		}
		return size;
	}
}

/// <summary>Lays its children out on a grid of fixed cellWidth x cellHeight cells, maxPerLine to a line (0: one line).</summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted;
	public bool hideInactive = true;

	void Start()
	{
		Reposition();
	}

	public void Reposition()
	{
		List<Transform> list = NGUITools.Children(transform, sorted, hideInactive);
		for (int i = 0; i < list.Count; i++)
		{
			int along = maxPerLine > 0 ? i % maxPerLine : i;
			int across = maxPerLine > 0 ? i / maxPerLine : 0;
			Transform t = list[i];
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * along, -cellHeight * across, t.localPosition.z)
				: new Vector3(cellWidth * across, -cellHeight * along, t.localPosition.z);
		}
	}
}

/// <summary>Keeps its object at a side of the screen: the side's point plus relativeOffset (fractions of the screen
/// size), in pixels from the screen centre.</summary>
public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}

	public Side side = Side.Center;
	public Vector2 relativeOffset = new Vector2(0f, 0f);

	protected virtual void Update()
	{
		float x = 0f, y = 0f;
		if (side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft) x = -0.5f;
		if (side == Side.BottomRight || side == Side.Right || side == Side.TopRight) x = 0.5f;
		if (side == Side.TopLeft || side == Side.Top || side == Side.TopRight) y = 0.5f;
		if (side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight) y = -0.5f;
		Transform t = transform;
		t.localPosition = new Vector3((x + relativeOffset.x) * Screen.width, (y + relativeOffset.y) * Screen.height, t.localPosition.z);
	}
}

/// <summary>Scales its object to relativeSize of the screen, in pixels, along the chosen axes.</summary>
public class UIStretch : MonoBehaviour
{
	public enum Style
	{
		None,
		Horizontal,
		Vertical,
		Both,
	}

	public Style style = Style.None;
	public Vector2 relativeSize = new Vector2(1f, 1f);

	void Update()
	{
		Transform t = transform;
		Vector3 s = t.localScale;
		if (style == Style.Horizontal || style == Style.Both) s.x = relativeSize.x * Screen.width;
		if (style == Style.Vertical || style == Style.Both) s.y = relativeSize.y * Screen.height;
		t.localScale = s;
	}
}

/// <summary>Root of a UI: the height in pixels the UI is laid out for.</summary>
public class UIRoot : MonoBehaviour
{
	public bool automatic = true;
	public int manualHeight = 720;

	public int activeHeight { get { return automatic ? Screen.height : manualHeight; } }
}

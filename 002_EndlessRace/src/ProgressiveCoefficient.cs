// A coefficient that grows with the distance driven (cash, damage, red/yellow coin chances): a line through set points.
using UnityEngine;

public class ProgressiveCoefficient : MonoBehaviour
{
	/// <summary>
	/// Points of the curve, x the distance and y the value, in rising distance. Between points the
	/// value is interpolated; before the first and after the last it stays at their values. With no
	/// points the value is 1, as when no coefficient is set.
	/// </summary>
	public Vector2[] points;

	public float GetValue(float distance)
	{
		if (points == null || points.Length == 0)
		{
			return 1f;
		}
		if (distance <= points[0].x)
		{
			return points[0].y;
		}
		for (int i = 1; i < points.Length; i++)
		{
			if (distance < points[i].x)
			{
				Vector2 a = points[i - 1];
				Vector2 b = points[i];
				return Mathf.Lerp(a.y, b.y, (distance - a.x) / (b.x - a.x));
			}
		}
		return points[points.Length - 1].y;
	}
}

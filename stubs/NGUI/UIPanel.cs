// Stand-in for NGUI 2.x (Tasharen): UIPanel (alpha, clip range), UIDraggablePanel and SpringPanel, which springs a panel to a target position.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	float mAlpha = 1f;

	/// <summary>Clip rectangle: x, y centre, z, w size.</summary>
	public Vector4 clipRange;

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}
}

public class UIDraggablePanel : MonoBehaviour
{
	public UIPanel panel { get { return GetComponent<UIPanel>(); } }
}

/// <summary>Moves its object's local position towards target in unscaled time, shifting the panel's clip range
/// the opposite way so the visible window stays put; disables itself on arrival.</summary>
public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	float mLastTime;
	bool mTiming;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void OnEnable()
	{
		mTiming = false;
	}

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		float delta = mTiming ? Mathf.Clamp01(now - mLastTime) : 0f;
		mLastTime = now;
		mTiming = true;

		Transform t = transform;
		Vector3 before = t.localPosition;
		Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * delta));
		if ((target - after).sqrMagnitude < 0.0001f)
		{
			after = target;
			enabled = false;
		}
		t.localPosition = after;

		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector3 offset = after - before;
			Vector4 clip = panel.clipRange;
			clip.x -= offset.x;
			clip.y -= offset.y;
			panel.clipRange = clip;
		}
	}
}

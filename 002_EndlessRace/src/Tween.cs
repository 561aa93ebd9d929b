// The game's easing helper: Robert Penner's easing curves over a 0..1 fraction, and Apply, which eases a value from start by delta over duration.
using System;
using UnityEngine;

public static class Tween
{
	public static float Linear(float k)
	{
		return k;
	}

	public static float QuadEaseIn(float k)
	{
		return k * k;
	}

	public static float QuadEaseOut(float k)
	{
		return -k * (k - 2f);
	}

	public static float QuadEaseInOut(float k)
	{
		k *= 2f;
		if (k < 1f)
		{
			return 0.5f * k * k;
		}
		k -= 1f;
		return -0.5f * (k * (k - 2f) - 1f);
	}

	public static float BounceEaseOut(float k)
	{
		if (k < 1f / 2.75f)
		{
			return 7.5625f * k * k;
		}
		if (k < 2f / 2.75f)
		{
			k -= 1.5f / 2.75f;
			return 7.5625f * k * k + 0.75f;
		}
		if (k < 2.5f / 2.75f)
		{
			k -= 2.25f / 2.75f;
			return 7.5625f * k * k + 0.9375f;
		}
		k -= 2.625f / 2.75f;
		return 7.5625f * k * k + 0.984375f;
	}

	/// <summary>
	/// The value eased fraction k of the way from start: start + delta * k.
	/// </summary>
	public static float Apply(float k, float start, float delta)
	{
		return start + delta * k;
	}

	/// <summary>
	/// The value at time t of an ease from start to start + delta lasting duration; t is held to
	/// 0..duration, so the last frame lands exactly on the end value.
	/// </summary>
	public static float Apply(Func<float, float> easing, float t, float start, float delta, float duration)
	{
		return start + delta * easing(Fraction(t, duration));
	}

	public static Vector3 Apply(Func<float, float> easing, float t, Vector3 start, Vector3 delta, float duration)
	{
		return start + delta * easing(Fraction(t, duration));
	}

	static float Fraction(float t, float duration)
	{
		return duration > 0f ? Mathf.Clamp01(t / duration) : 1f;
	}
}

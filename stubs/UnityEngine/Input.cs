// Engine stand-in (UnityEngine.Input, Touch, TouchPhase, KeyCode): input as the host feeds it (Input.SetKey and the
// acceleration setter are the host's side; it feeds no touches and no mouse buttons); a key's Down holds for the one
// frame after it is pressed.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary
	}

	public struct Touch
	{
		public Vector2 position { get; }
		public Vector2 deltaPosition { get; }
		public TouchPhase phase { get; }
	}

	public static class Input
	{
		// Held keys by KeyCode.
		static readonly HashSet<int> keys = new HashSet<int>();
		static readonly HashSet<int> lastFrame = new HashSet<int>(), down = new HashSet<int>();
		static readonly Touch[] _touches = new Touch[0];

		public static bool GetKeyDown(KeyCode key) { return down.Contains((int)key); }
		/// <summary>The host presses no mouse buttons (its taps and presses go through UICamera).</summary>
		public static bool GetMouseButtonDown(int button) { return false; }

		public static Touch[] touches { get { return (Touch[])_touches.Clone(); } }
		public static int touchCount { get { return _touches.Length; } }
		public static Touch GetTouch(int index) { return _touches[index]; }
		/// <summary>Settable by the host (the accelerometer).</summary>
		public static Vector3 acceleration { get; set; }

		// The host's side: held keys (Down is worked out at the start of each frame).
		public static void SetKey(KeyCode key, bool held)
		{
			if (held) keys.Add((int)key);
			else keys.Remove((int)key);
		}

		/// <summary>Called by Host.Step at the start of each frame.</summary>
		internal static void BeginFrame()
		{
			down.Clear();
			foreach (int k in keys) if (!lastFrame.Contains(k)) down.Add(k);
			lastFrame.Clear();
			lastFrame.UnionWith(keys);
		}

		internal static void Reset()
		{
			keys.Clear();
			lastFrame.Clear();
			down.Clear();
			acceleration = Vector3.zero;
		}
	}
}

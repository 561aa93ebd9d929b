// Engine stand-in (UnityEngine.Input, Touch, TouchPhase, KeyCode): input as the host feeds it (Input.SetKey,
// SetMouseButton, SetTouches and the acceleration setter are the host's side); key and button Down/Up hold for the one
// frame after the change.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		// Keys by KeyCode, mouse buttons as 1000 + button.
		static readonly HashSet<int> keys = new HashSet<int>();
		static readonly HashSet<int> lastFrame = new HashSet<int>(), down = new HashSet<int>(), up = new HashSet<int>();
		static Touch[] _touches = new Touch[0];

		public static bool GetKey(KeyCode key) { return keys.Contains((int)key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains((int)key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains((int)key); }
		public static bool GetMouseButton(int button) { return keys.Contains(1000 + button); }
		public static bool GetMouseButtonDown(int button) { return down.Contains(1000 + button); }
		public static bool GetMouseButtonUp(int button) { return up.Contains(1000 + button); }

		public static Touch[] touches { get { return (Touch[])_touches.Clone(); } }
		public static int touchCount { get { return _touches.Length; } }
		public static Touch GetTouch(int index) { return _touches[index]; }
		/// <summary>Settable by the host (the accelerometer).</summary>
		public static Vector3 acceleration { get; set; }

		// The host's side: held keys and mouse buttons (Down/Up are worked out at the start of each frame), touches.
		public static void SetKey(KeyCode key, bool held) { Set((int)key, held); }
		public static void SetMouseButton(int button, bool held) { Set(1000 + button, held); }
		public static void SetTouches(params Touch[] touches) { _touches = touches ?? new Touch[0]; }

		static void Set(int code, bool held)
		{
			if (held) keys.Add(code);
			else keys.Remove(code);
		}

		/// <summary>Called by Host.Step at the start of each frame.</summary>
		internal static void BeginFrame()
		{
			down.Clear();
			up.Clear();
			foreach (int k in keys) if (!lastFrame.Contains(k)) down.Add(k);
			foreach (int k in lastFrame) if (!keys.Contains(k)) up.Add(k);
			lastFrame.Clear();
			lastFrame.UnionWith(keys);
		}

		internal static void Reset()
		{
			keys.Clear();
			lastFrame.Clear();
			down.Clear();
			up.Clear();
			_touches = new Touch[0];
			acceleration = Vector3.zero;
		}
	}
}

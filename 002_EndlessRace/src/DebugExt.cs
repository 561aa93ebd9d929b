// The game's log helper: passes its messages on to Unity's console.
using UnityEngine;

public static class DebugExt
{
	public static void Log(string message)
	{
		Debug.Log(message);
	}

	public static void LogWarning(string message)
	{
		Debug.LogWarning(message);
	}
}

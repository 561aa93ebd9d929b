/*
 * Holds race settings in one persistent object so the next scene can read what the garage chose.
 * Set clears the stack and stores one entry, and Push stores after the cursor. Get reads the
 * current entry and GetNext the following one. The Collapse methods move the cursor without
 * changing stored entries.
 */
using System;
using UnityEngine;

/// <summary>
/// Small stack of race arguments that survives scene loads. index points one past the current
/// entry, and capacity counts the entries held; a push drops those after the current one.
/// </summary>
public class GameSceneArgs : MonoBehaviour
{
	[Serializable]
	public class Values
	{
		public GameSceneArgs.RaceModes RaceMode;

		public int Id;
		public int ObjectiveId;
		public bool IsCompleted = false;
		public bool IsNight = false;

		public Values(GameSceneArgs.RaceModes mode, int modeId, bool night)
		{
			this.RaceMode = mode;
			this.Id = modeId;
			this.IsNight = night;
			
		}

		public Values(GameSceneArgs.RaceModes mode, int modeId, int objectiveId, bool isCompleted, bool night)
		{
			this.RaceMode = mode;
			this.Id = modeId;
			this.IsNight = night;
			this.ObjectiveId = objectiveId;
			this.IsCompleted = isCompleted;
		}
	}

	public enum RaceModes
	{
		Competition,
		Story,
		Freeride
	}

	public int index;

	public int capacity;

	private static GameSceneArgs _Instance;

	/// <summary>
	/// Two slots cap the depth, so a Push while index is 2 only logs a warning.
	/// </summary>
	public GameSceneArgs.Values[] values = new GameSceneArgs.Values[2];

	public GameSceneArgs.Values Get()
	{
		// After Set(a) then Push(b), index is 2, so this returns b.
		return (this.index > 0) ? this.values[this.index - 1] : null;
	}

	public GameSceneArgs.Values GetNext()
	{
		if (this.index <= 0)
		{
			return null;
		}
		// With index 1 and capacity 2 this returns the second slot; at the last entry it returns
		// the current one again.
		return (this.index < this.capacity) ? this.values[this.index] : this.values[this.index - 1];
	}

	public void CollapseToPrevious()
	{
		// Stops at 1 so the first entry stays current and Get keeps returning a value.
		if (this.index > 1)
		{
			this.index--;
		}
	}

	public void CollapseToNext()
	{
		if (this.HasMoreArgs())
		{
			this.index++;
		}
	}

	public void Push(GameSceneArgs.Values vals)
	{
		if (this.index < this.values.Length)
		{
			this.values[this.index++] = vals;
			// Capacity follows the cursor, so a push after CollapseToPrevious overwrites the slot
			// it lands in and drops what came after.
			this.capacity = this.index;
		}
		else
		{
			Debug.LogWarning("Skipping " + vals + " due to the lack of space in the stack");
		}
	}

	public void Set(GameSceneArgs.Values vals)
	{
		// Old array contents stay in place but fall outside capacity, so only the pushed value
		// counts.
		this.index = this.capacity = 0;
		this.Push(vals);
	}

	public bool IsFirstArg()
	{
		return this.index == 1;
	}

	public bool HasMoreArgs()
	{
		return this.index < this.capacity;
	}

	public static GameSceneArgs Instance
	{
		get
		{
			if (GameSceneArgs._Instance == null)
			{
				// AddComponent runs Awake, which stores the new component in _Instance before this
				// getter returns it.
				new GameObject("GameSceneArgs").AddComponent<GameSceneArgs>();
			}
			return GameSceneArgs._Instance;
		}
	}

	public static bool InstancePresent
	{
		get
		{
			return GameSceneArgs._Instance != null;
		}
	}

	private void Awake()
	{
		// A later copy destroys its own GameObject so the first one stays the shared instance.
		if (GameSceneArgs._Instance != null)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		else
		{
			GameSceneArgs._Instance = this;
			UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		}
	}

	private void OnDestroy()
	{
		// Only the registered instance clears the static, so destroying a duplicate leaves it
		// intact.
		if (GameSceneArgs._Instance == this)
		{
			GameSceneArgs._Instance = null;
		}
	}
}

/*
 * Loads quests from CSV rows. Each row gives a day or night track type, followed by up to four
 * objectives, each a type code plus that objective's fields. QuestObjective subclasses read their
 * own fields and return how many they used, so the row parser can step to the next code. AddSelf
 * later attaches the matching quest component to a GameObject and initializes it.
 */
using System;
using UnityEngine;

public abstract class QuestObjective
{
	#region Public Methods

	public abstract QuestBase AddSelf(GameObject gameObject);

	public abstract int Parse(string[] s);

	#endregion

	#region Protected Methods

	protected int? ParseInt(string s) {
		// Empty or null cells become null, meaning the condition is not set; any other text must
		// be a valid integer or int.Parse throws.
		return string.IsNullOrEmpty(s) ? null : int.Parse(s) as int?;
	}

	protected float? ParseFloat(string s) {
		// The invariant culture keeps '.' as the decimal point whatever the device locale.
		return string.IsNullOrEmpty(s) ? null : float.Parse(s, System.Globalization.CultureInfo.InvariantCulture) as float?;
	}

	protected bool? ParseFlag(string s) {
		// Any non-zero integer reads as true, so 2 and -1 both mean true.
		return string.IsNullOrEmpty(s) ? null : (int.Parse(s) == 0) ? false as bool? : true as bool?;
	}

	// item mask
	protected ItemType? ParseItemType(string s) {
		return string.IsNullOrEmpty(s) ? null : (ItemType)int.Parse(s) as ItemType?;
	}

	protected PlayerEffectType? ParsePlayerEffect(string s) {
		return string.IsNullOrEmpty(s) ? null : (PlayerEffectType)int.Parse(s) as PlayerEffectType?;
	}

	/// <summary>
	/// objectiveReference is set before Initialize, which fails the quest when it is missing.
	/// </summary>
	protected QuestBase AddSelfHelper<T>(GameObject gameObject) where T:QuestBase {
		T instance = gameObject.AddComponent<T>();
		instance.objectiveReference = this;
		instance.Initialize();
		return instance;
	}
	#endregion
}

public class ObjectiveSpeedDistance : QuestObjective
{
	#region Public Methods

	public override QuestBase AddSelf(GameObject gameObject) {
		return AddSelfHelper<QuestSpeedDistance>(gameObject);
	}

	public override int Parse (string[] s)
	{
		// Reads seven cells in fixed order and returns 7. Every cell must exist, even if empty, or
		// indexing past the slice throws.
		int i = 0;
		distance = ParseInt(s[i++]);
		car = ParseInt(s[i++]);
		speed = ParseInt(s[i++]);
		noCrashes = ParseFlag(s[i++]);
		noLighters = ParseFlag(s[i++]);
		effect = ParsePlayerEffect(s[i++]);
		reverse = ParseFlag(s[i++]);
		return i;
	}

	#endregion

	#region Fields

	public int? distance;
	public int? car;
	public int? speed;
	public bool? noCrashes;
	public bool? noLighters;
	public PlayerEffectType? effect;
	public bool? reverse;

	#endregion
}

public class ObjectiveCash : QuestObjective
{
	#region Public Methods

	public override QuestBase AddSelf(GameObject gameObject) {
		return AddSelfHelper<QuestCash>(gameObject);
	}
	
	public override int Parse (string[] s)
	{
		int i = 0;
		cash = ParseInt(s[i++]);
		return i;
	}

	#endregion

	#region Fields

	public int? cash;

	#endregion
}

public class ObjectiveBonus : QuestObjective
{
	#region Public Methods
	
	public override QuestBase AddSelf(GameObject gameObject) {
		return AddSelfHelper<QuestBonus>(gameObject);
	}
	
	public override int Parse (string[] s)
	{
		int i = 0;

		count = ParseInt(s[i++]);
		mask = ParseInt(s[i++]);
		distance = ParseInt(s[i++]);
		forbid = ParseFlag(s[i++]);
		reverse = ParseFlag(s[i++]);
		return i;
	}
	
	#endregion
	
	#region Fields
	
	public int? count;
	public int? mask;
	public int? distance;
	public bool? forbid;
	public bool? reverse;
	#endregion
}

public class ObjectiveNearMisses : QuestObjective
{
	#region Public Methods
	
	public override QuestBase AddSelf(GameObject gameObject) {
		return AddSelfHelper<QuestNearMisses>(gameObject);
	}
	
	public override int Parse (string[] s)
	{
		int i = 0;

		count = ParseInt(s[i++]);
		car = ParseInt(s[i++]);
		targetCar = ParseInt(s[i++]);
		speed = ParseInt(s[i++]);
		effect = ParsePlayerEffect(s[i++]);
		together = ParseFlag(s[i++]);
		reverse = ParseFlag(s[i++]);
		return i;
	}
	
	#endregion
	
	#region Fields

	public int? count;
	public int? car;
	public int? targetCar;
	public int? speed;
	public PlayerEffectType? effect;
	public bool? together;
	public bool? reverse;
	#endregion
}

public class ObjectiveEffect : QuestObjective
{
	#region Public Methods
	
	public override QuestBase AddSelf(GameObject gameObject) {
		return AddSelfHelper<QuestEffect>(gameObject);
	}
	
	public override int Parse (string[] s)
	{
		int i = 0;
		effect = ParsePlayerEffect(s[i++]);
		speed = ParseInt(s[i++]);
		time = ParseInt(s[i++]);
		crashes = ParseInt(s[i++]);
		return i;
	}
	
	#endregion
	
	#region Fields

	public PlayerEffectType? effect = null;
	public int? speed = null;
	public int? time = null;
	public int? crashes = null;
	#endregion
}

public class ObjectiveJump : QuestObjective
{
	#region Public Methods
	
	public override QuestBase AddSelf(GameObject gameObject) {
		return AddSelfHelper<QuestJump>(gameObject);
	}

	public override int Parse (string[] s)
	{
		int i = 0;
		count = ParseInt (s[i++]);
		length = ParseFloat (s[i++]);
		return i;
	}
	
	#endregion
	
	#region Fields

	public int? count;
	public float? length;
	#endregion
}

public struct Quest
{
	public TrackType type;
	public QuestObjective[] objectives;
	
	/// <summary>
	/// Counts objectives up to the first null slot, so a row with two objectives in four slots
	/// gives 2.
	/// </summary>
	public int Count {
		get {
			if (objectives == null) return 0;
			for (int i = 0; i < objectives.Length; i++) if (objectives[i] == null) return i;
			return objectives.Length;
		}
	}
}

[RequireComponent(typeof(CSVParser))]
public class QuestData : MonoBehaviour
{
	private CSVParser csv;

	#region Public Properties
	public Quest[] quests { get; private set; }
	#endregion

	#region Unity Methods

	void Awake()
	{
		csv = gameObject.GetComponent<CSVParser>();
		csv.Parse();
		Parse();
	}

	#endregion

	#region Methods

	void Parse()
	{
		// quests is an empty array, not null, until parsing finishes, and it stays empty if a row
		// throws.
		this.quests = new Quest[0];
		int count = csv.data.Count;
		Quest[] quests = new Quest[count];
		for (int i = 0; i < count; i++) {
			// Type
			int n = 0;
			string[] split = csv.data[i];
			// Code 0 means Day; any other value means Night.
			if (int.Parse(split[n++]) == 0) quests[i].type = TrackType.Day;
			else quests[i].type = TrackType.Night;
			quests[i].objectives = new QuestObjective[4];
			// At most four objectives are read per row, and reading stops at the row's end.
			for (int j = 0; j < quests[i].objectives.Length && n < split.Length; j++) {
				switch (int.Parse(split[n++])) {
				case 0: quests[i].objectives[j] = new ObjectiveSpeedDistance(); break;
				case 1: quests[i].objectives[j] = new ObjectiveCash(); break;
				case 2: quests[i].objectives[j] = new ObjectiveBonus(); break;
				case 3: quests[i].objectives[j] = new ObjectiveNearMisses(); break;
				case 4: quests[i].objectives[j] = new ObjectiveEffect(); break;
				case 5: quests[i].objectives[j] = new ObjectiveJump(); break;
				}
				// Example row 1,2,3,,500,0,: type 1 is Night, and code 2 makes an ObjectiveBonus.
				// It reads count 3, no mask, distance 500, forbid false and no reverse, then
				// returns 5, leaving n at the row's end. Empty cells after an objective are then
				// skipped, so the next cell read is a type code.
				n += quests[i].objectives[j].Parse(ArraySlice(split, n, split.Length - n));
				while (n < split.Length && string.IsNullOrEmpty(split[n])) n++;
			}
		}
		this.quests = quests;
	}

	#endregion

	#region Methods

	private T[] ArraySlice<T>(T[] x, int i) {
		return ArraySlice(x, i, (x.Length - i));        
	}

	/// <summary>
	/// Copies len elements starting at i into a new array, so objective parsers index from 0.
	/// </summary>
	private T[] ArraySlice<T>(T[] x, int i, int len) {
		T[] slice = new T[len];
		Array.Copy(x, i, slice, 0, len);
		return slice;
	}

	#endregion
}

/*
 * Data-bound model exposing a competition-result flag, a crash count, a cash amount and three cash
 * multipliers. Each is an EZData Property with a typed wrapper that reads through GetValue and
 * writes through SetValue. The constructor assigns nothing, so every value holds its Property's
 * initial state until a caller sets it.
 */
using EZData;
using EndlessRace.Game.GUI;

public class PlayerCarGameContext : Context {

	public PlayerCarGameContext(RootGame root)  {
	}

	readonly Property<bool> _privateIsCompetitionResultActiveProperty = new Property<bool>();

	/// <summary>
	/// UI bindings attach to the exposed Property objects, so only writes through the typed
	/// wrappers or SetValue reach listeners.
	/// </summary>
	public Property<bool> IsCompetitionResultActiveProperty {
		get { return _privateIsCompetitionResultActiveProperty; }
	}

	public bool IsCompetitionResultActive {
		get {
			return IsCompetitionResultActiveProperty.GetValue();
		}

		set {
			IsCompetitionResultActiveProperty.SetValue(value);
		}
	}

	readonly Property<int> _privateCrashesProperty = new Property<int>();

	public Property<int> CrashesProperty {
		get { return _privateCrashesProperty; }
	}

	public int Crashes {
		get {
			return CrashesProperty.GetValue();
		}

		set {
			CrashesProperty.SetValue(value);
		}
	}

	readonly Property<int> _privateCashProperty = new Property<int>();

	public Property<int> CashProperty {
		get { return _privateCashProperty; }
	}

	public int Cash {
		get {
			return CashProperty.GetValue();
		}

		set {
			CashProperty.SetValue(value);
		}
	}

	/// <summary>
	/// The near-miss multiplier is an int, while the speed and reverse multipliers below are
	/// floats, so assigning them a fractional value behaves differently.
	/// </summary>
	readonly Property<int> _privateNearMissCashMultiplierProperty = new Property<int>();

	public Property<int> NearMissCashMultiplierProperty {
		get { return _privateNearMissCashMultiplierProperty; }
	}

	public int NearMissCashMultiplier {
		get {
			return NearMissCashMultiplierProperty.GetValue();
		}

		set {
			NearMissCashMultiplierProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Stored as a float, so fractional multipliers such as 1.5 are kept as they are.
	/// </summary>
	readonly Property<float> _privateSpeedCashMultiplierProperty = new Property<float>();

	public Property<float> SpeedCashMultiplierProperty {
		get { return _privateSpeedCashMultiplierProperty; }
	}

	public float SpeedCashMultiplier {
		get {
			return SpeedCashMultiplierProperty.GetValue();
		}

		set {
			SpeedCashMultiplierProperty.SetValue(value);
		}
	}

	readonly Property<float> _privateReverseCashMultiplierProperty = new Property<float>();

	public Property<float> ReverseCashMultiplierProperty {
		get { return _privateReverseCashMultiplierProperty; }
	}

	public float ReverseCashMultiplier {
		get {
			return ReverseCashMultiplierProperty.GetValue();
		}

		set {
			ReverseCashMultiplierProperty.SetValue(value);
		}
	}
}

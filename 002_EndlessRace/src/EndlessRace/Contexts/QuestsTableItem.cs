/*
 * Holds one quest row as observable EZData properties for UI binding. Every value follows the same
 * pattern: a readonly Property<T> field, a public accessor that exposes that Property for
 * bindings, and a typed property that reads with GetValue and writes with SetValue. Every
 * assignment therefore goes through the Property object that bindings observe. QuestsGameContext
 * fills a row when its quest is added and updates it from quest events. The animator field is a
 * plain reference outside this scheme.
 */
namespace EndlessRace.Contexts
{
	using EZData;
	public class QuestsTableItem : Context {

		public QuestsTableItem() {
		}

		/// <summary>
		/// Quest index from QuestBase.index, used by QuestsGameContext as its lookup key; if two
		/// rows shared an Id, only the first would ever be updated.
		/// </summary>
		readonly Property<int> _privateIdProperty = new Property<int>();

		/// <summary>
		/// Bindings attach to this Property instance, and the readonly field keeps it from being
		/// swapped out beneath them.
		/// </summary>
		public Property<int> IdProperty {
			get { return _privateIdProperty; }
		}

		/// <summary>
		/// Reads and writes go through the Property, so setting Id reaches anything bound to
		/// IdProperty.
		/// </summary>
		public int Id {
			get {
				return IdProperty.GetValue();
			}

			set {
				IdProperty.SetValue(value);
			}
		}

		readonly Property<bool> _privateIsActiveProperty = new Property<bool>();

		public Property<bool> IsActiveProperty {
			get { return _privateIsActiveProperty; }
		}

		public bool IsActive {
			get {
				return IsActiveProperty.GetValue();
			}

			set {
				IsActiveProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Set once, at row creation, to a string of the form LSD{level}_{number}, with both parts
		/// one-based.
		/// </summary>
		readonly Property<string> _privateDescriptionProperty = new Property<string>();

		public Property<string> DescriptionProperty {
			get { return _privateDescriptionProperty; }
		}

		public string Description {
			get {
				return DescriptionProperty.GetValue();
			}

			set {
				DescriptionProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Set once, at row creation, to a string of the form LN{level}_{number}, matching
		/// Description's numbering.
		/// </summary>
		readonly Property<string> _privateQuestNameProperty = new Property<string>();

		public Property<string> QuestNameProperty {
			get { return _privateQuestNameProperty; }
		}

		public string QuestName {
			get {
				return QuestNameProperty.GetValue();
			}

			set {
				QuestNameProperty.SetValue(value);
			}
		}

		/// <summary>
		/// A QuestBase.States value stored as an int; QuestsGameContext writes it at creation and
		/// later only through UpdateQuestTableItemState.
		/// </summary>
		readonly Property<int> _privateStateProperty = new Property<int>();

		public Property<int> StateProperty {
			get { return _privateStateProperty; }
		}

		public int State {
			get {
				return StateProperty.GetValue();
			}

			set {
				StateProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Target and current money below are written together by the cash quest handler, each time
		/// it reports.
		/// </summary>
		readonly Property<int> _privateTargetMoneyProperty = new Property<int>();

		public Property<int> TargetMoneyProperty {
			get { return _privateTargetMoneyProperty; }
		}

		public int TargetMoney {
			get {
				return TargetMoneyProperty.GetValue();
			}

			set {
				TargetMoneyProperty.SetValue(value);
			}
		}

		readonly Property<int> _privateCurrentMoneyProperty = new Property<int>();

		public Property<int> CurrentMoneyProperty {
			get { return _privateCurrentMoneyProperty; }
		}

		public int CurrentMoney {
			get {
				return CurrentMoneyProperty.GetValue();
			}

			set {
				CurrentMoneyProperty.SetValue(value);
			}
		}

		/// <summary>
		/// True only for cash quests, and fixed when the row is created.
		/// </summary>
		readonly Property<bool> _privateIsTargetMoneyVisibleProperty = new Property<bool>();

		public Property<bool> IsTargetMoneyVisibleProperty {
			get { return _privateIsTargetMoneyVisibleProperty; }
		}

		public bool IsTargetMoneyVisible {
			get {
				return IsTargetMoneyVisibleProperty.GetValue();
			}

			set {
				IsTargetMoneyVisibleProperty.SetValue(value);
			}
		}

		/// <summary>
		/// True when the row was wired to a remaining-distance event, either from a distance-mode
		/// quest or a non-count bonus quest.
		/// </summary>
		readonly Property<bool> _privateIsRemainDistanceVisibleProperty = new Property<bool>();

		public Property<bool> IsRemainDistanceVisibleProperty {
			get { return _privateIsRemainDistanceVisibleProperty; }
		}

		public bool IsRemainDistanceVisible {
			get {
				return IsRemainDistanceVisibleProperty.GetValue();
			}

			set {
				IsRemainDistanceVisibleProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Current and target speed arrive as strings already converted by UnitsConverter, with the
		/// unit kept separately in SpeedUnits.
		/// </summary>
		readonly Property<string> _privateCurrentSpeedProperty = new Property<string>();

		public Property<string> CurrentSpeedProperty {
			get { return _privateCurrentSpeedProperty; }
		}

		public string CurrentSpeed {
			get {
				return CurrentSpeedProperty.GetValue();
			}

			set {
				CurrentSpeedProperty.SetValue(value);
			}
		}

		readonly Property<string> _privateTargetSpeedProperty = new Property<string>();

		public Property<string> TargetSpeedProperty {
			get { return _privateTargetSpeedProperty; }
		}

		public string TargetSpeed {
			get {
				return TargetSpeedProperty.GetValue();
			}

			set {
				TargetSpeedProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Holds the unit returned for the target speed; both speeds are shown in this unit.
		/// </summary>
		readonly Property<string> _privateSpeedUnitsProperty = new Property<string>();

		public Property<string> SpeedUnitsProperty {
			get { return _privateSpeedUnitsProperty; }
		}

		public string SpeedUnits {
			get {
				return SpeedUnitsProperty.GetValue();
			}

			set {
				SpeedUnitsProperty.SetValue(value);
			}
		}

		/// <summary>
		/// True when the quest was wired as a speed quest and will report current and target
		/// speeds.
		/// </summary>
		readonly Property<bool> _privateIsTargetSpeedVisibleProperty = new Property<bool>();

		public Property<bool> IsTargetSpeedVisibleProperty {
			get { return _privateIsTargetSpeedVisibleProperty; }
		}

		public bool IsTargetSpeedVisible {
			get {
				return IsTargetSpeedVisibleProperty.GetValue();
			}

			set {
				IsTargetSpeedVisibleProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Remaining distance as a converted string, paired with DistanceUnits, which holds the
		/// unit returned by the same call.
		/// </summary>
		readonly Property<string> _privateRemainDistanceProperty = new Property<string>();

		public Property<string> RemainDistanceProperty {
			get { return _privateRemainDistanceProperty; }
		}

		public string RemainDistance {
			get {
				return RemainDistanceProperty.GetValue();
			}

			set {
				RemainDistanceProperty.SetValue(value);
			}
		}

		readonly Property<string> _privateDistanceUnitsProperty = new Property<string>();

		public Property<string> DistanceUnitsProperty {
			get { return _privateDistanceUnitsProperty; }
		}

		public string DistanceUnits {
			get {
				return DistanceUnitsProperty.GetValue();
			}

			set {
				DistanceUnitsProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Target and current bonus counts, written together only for count-mode bonus quests.
		/// </summary>
		readonly Property<int> _privateTargetBonusCountProperty = new Property<int>();

		public Property<int> TargetBonusCountProperty {
			get { return _privateTargetBonusCountProperty; }
		}

		public int TargetBonusCount {
			get {
				return TargetBonusCountProperty.GetValue();
			}

			set {
				TargetBonusCountProperty.SetValue(value);
			}
		}

		readonly Property<int> _privateCurrentBonusCountProperty = new Property<int>();

		public Property<int> CurrentBonusCountProperty {
			get { return _privateCurrentBonusCountProperty; }
		}

		public int CurrentBonusCount {
			get {
				return CurrentBonusCountProperty.GetValue();
			}

			set {
				CurrentBonusCountProperty.SetValue(value);
			}
		}

		/// <summary>
		/// True only for bonus quests that do not report remaining distance, so a row shows bonus
		/// counts or a distance, never both from this flag pair.
		/// </summary>
		readonly Property<bool> _privateIsTargetBonusVisibleProperty = new Property<bool>();

		public Property<bool> IsTargetBonusVisibleProperty {
			get { return _privateIsTargetBonusVisibleProperty; }
		}

		public bool IsTargetBonusVisible {
			get {
				return IsTargetBonusVisibleProperty.GetValue();
			}

			set {
				IsTargetBonusVisibleProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Current and target near-miss counts, written together by the near-miss quest handler.
		/// </summary>
		readonly Property<int> _privateCurrentNearMissesProperty = new Property<int>();

		public Property<int> CurrentNearMissesProperty {
			get { return _privateCurrentNearMissesProperty; }
		}

		public int CurrentNearMisses {
			get {
				return CurrentNearMissesProperty.GetValue();
			}

			set {
				CurrentNearMissesProperty.SetValue(value);
			}
		}

		readonly Property<int> _privateTargetNearMissesProperty = new Property<int>();

		public Property<int> TargetNearMissesProperty {
			get { return _privateTargetNearMissesProperty; }
		}

		public int TargetNearMisses {
			get {
				return TargetNearMissesProperty.GetValue();
			}

			set {
				TargetNearMissesProperty.SetValue(value);
			}
		}

		/// <summary>
		/// True only for near-miss quests, and fixed when the row is created.
		/// </summary>
		readonly Property<bool> _privateIsTargetNearMissesVisibleProperty = new Property<bool>();

		public Property<bool> IsTargetNearMissesVisibleProperty {
			get { return _privateIsTargetNearMissesVisibleProperty; }
		}

		public bool IsTargetNearMissesVisible {
			get {
				return IsTargetNearMissesVisibleProperty.GetValue();
			}

			set {
				IsTargetNearMissesVisibleProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Becomes true when the row moves from Accomplished to Suceeded, and QuestsGameContext
		/// never resets it.
		/// </summary>
		readonly Property<bool> _privateIsShowOnResetProperty = new Property<bool>();

		public Property<bool> IsShowOnResetProperty {
			get { return _privateIsShowOnResetProperty; }
		}

		public bool IsShowOnReset {
			get {
				return IsShowOnResetProperty.GetValue();
			}

			set {
				IsShowOnResetProperty.SetValue(value);
			}
		}
		
		/// <summary>
		/// A plain public field rather than an EZData Property, so changing it notifies no binding.
		/// </summary>
		public UITableAnimator animator;
	}
}

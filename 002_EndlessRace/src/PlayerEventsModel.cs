/*
 * Runs a four-step daily reward streak that is saved under the persistent data path. Start loads
 * the saved DailyEventsSet or builds a new one. It then advances or resets the set by the number
 * of whole calendar days that have passed, and saves it, which also raises OnEventChanged. A new
 * or advanced streak sets both PlayerPrefs banner flags so the start banners show again.
 */
using EZData;
using System;
using SimpleSQL;
using UnityEngine;
using EndlessRace;
using EndlessRace.Common;

public class PlayerEventsModel : MonoBehaviour {
		#region Singleton instance
	private static PlayerEventsModel _instance;

	public static PlayerEventsModel Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(PlayerEventsModel)) as PlayerEventsModel;
				if (_instance == null) {
					GameObject singleton = new GameObject("_PlayerEventsModel");
					_instance = singleton.AddComponent<PlayerEventsModel>();
				}
			}
			return _instance;
		}
	}
	#endregion
	//////////////////////////////////////
	public enum RewardType {LotteryBox, Recovery, Magnet, Car}
	
	/// <summary>
	/// One day of the streak: the quest objective it asks for, its reward type and quantity, and
	/// whether it is done.
	/// </summary>
	[Serializable] public class DailyEventInfo {
		public DailyEventInfo(int id, int questId, int objectiveId, RewardType reward, int quantity) {
				Id = id; 
				QuestId = questId; 
				ObjectiveId = objectiveId; 
				Reward = reward;
				Quantity = quantity;
		}
		public int Id;
		public int QuestId;
		public int ObjectiveId;
		public RewardType Reward;
		public int Quantity;
		public bool IsCompleted = false;
	}
	
	[Serializable] public class DailyEventsSet {
		
		public DateTime InitialDateTime;
		public DailyEventInfo[] DailyEvents;
		public int CurrentEventId;
		public int DaysInStreak;

		/// <summary>
		/// An instance field, so it is serialized with the set. IsHighestStreak and the advance cap
		/// both use it.
		/// </summary>
		public int DAILY_EVENTS_COUNT = 4;

		public DailyEventsSet() {
			// Local time; CheckExpired compares only the date parts.
			InitialDateTime = DateTime.Now;
			CurrentEventId = DaysInStreak = 0;
			DailyEvents = new DailyEventInfo[] {
				new DailyEventInfo(1, 3, 1, RewardType.LotteryBox, 1),
				new DailyEventInfo(2, 2, 1, RewardType.LotteryBox, 2),
				new DailyEventInfo(3, 5, 2, RewardType.LotteryBox, 3),
				new DailyEventInfo(4, 3, 0, RewardType.LotteryBox, 5),
			};
		}
			
		public bool IsHighestStreak { get { return CurrentEventId >= DAILY_EVENTS_COUNT - 1; }}
		/// <summary>
		/// Indexes DailyEvents directly, so CurrentEventId must stay below the array length.
		/// </summary>
		public DailyEventInfo CurrentDailyEvent { get { return DailyEvents[CurrentEventId]; } }
	}
	//////////////////////////////////////
	public DailyEventsSet Events;
	private ViewModelCommon viewModelInstance;
	public ViewModelCommon ViewModel {
		get {
			if (viewModelInstance == null) {
				viewModelInstance = FindObjectOfType(typeof(ViewModelCommon)) as ViewModelCommon;
			}
			return viewModelInstance;
		}
	}	
		
	/// <summary>
	/// PlayerPrefs stores no bools, so the flag is kept as an int; an unset key reads as 0, which
	/// is false.
	/// </summary>
	public bool ShowGoldBannerOnStart { get { return Convert.ToBoolean(PlayerPrefs.GetInt("ShowGoldBannerOnStart")); } set { PlayerPrefs.SetInt("ShowGoldBannerOnStart", value.ToInt()); } }
	public bool ShowStockingBannerOnStart { get { return Convert.ToBoolean(PlayerPrefs.GetInt("ShowStockingBannerOnStart")); } set { PlayerPrefs.SetInt("ShowStockingBannerOnStart", value.ToInt()); } }
	
	#region PLAYER_EVENTS
	public delegate void OnEventChangedDelegate();
	public event OnEventChangedDelegate OnEventChanged;

	public DailyEventInfo GetCurrentEvent() {
		return Events.CurrentDailyEvent;
	}

	private DailyEventsSet CreateDailyEvents() {
		ShowGoldBannerOnStart = true;
		ShowStockingBannerOnStart = true;
		return new DailyEventsSet();
	}
	
	public void CheckExpired() {
		// Elapsed whole days times 24, compared against the streak length. With DaysInStreak 0 and
		// a set created on day D, day D+1 gives 24 hours and advances if today's event is done,
		// and day D+2 gives 48 and starts over. Each advance pushes both thresholds one day later,
		// so repeated checks on the same day advance at most once.
		if ((DateTime.Now.Date - Events.InitialDateTime.Date).TotalHours >= (24 * (Events.DaysInStreak+1)) + 24) {
			Events = CreateDailyEvents();
			return;
		}
		if ((DateTime.Now.Date - Events.InitialDateTime.Date).TotalHours >= 24 * (Events.DaysInStreak+1)) {
			if (Events.CurrentDailyEvent.IsCompleted) { 
				// At the last event the id stays where it is, so the final event repeats each day,
				// with its completion cleared, while the streak goes on.
				if (Events.CurrentEventId < Events.DAILY_EVENTS_COUNT-1) { 
					Events.CurrentEventId++; 
				}
				Events.CurrentDailyEvent.IsCompleted = false;
				Events.DaysInStreak++;
				ShowGoldBannerOnStart = true;
				ShowStockingBannerOnStart = true;
			} else { 
				// A due day came without the event being completed, so the streak restarts from
				// the first event with today's date.
				Events = CreateDailyEvents();
			}
		}
	}
	
	public void Save() {
		Events.SaveToPersistentDataPath("PlayerEvents");
		if (OnEventChanged != null) { OnEventChanged(); }
	}
	public void Load() {
		// A null result from deserialization is replaced by a new set, which also raises both
		// banner flags.
		Events = ExtensionMethods.DeserializeFromPersistentDataPath<DailyEventsSet>("PlayerEvents") ?? CreateDailyEvents();
	}
	#endregion
	//////////////////////////////////////
	void Start() {
		// Load must run first, because CheckExpired and Save both use Events.
		Load(); CheckExpired(); Save();
	}
}

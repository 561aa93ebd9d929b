/*
 * Keeps the player's achievement progress in the PlayerAchievement SQLite table and sends finished
 * ones to PlayGameServices. Game code calls the named achievement methods. Each one queries car,
 * paint, tint, upgrade or statistics data and, when its condition holds, calls UpdateCount with a
 * row key. UpdateCount adds to the stored count, reports an achievement that has just completed
 * and raises onAchievement. The first Awake in a process asks for authentication, and the first
 * Start reports again every row that is already complete. The Instance property finds the
 * component in the scene or creates it, and ViewModel must be resolved before the money-based
 * checks run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using EndlessRace;
using EndlessRace.Cars;
using EndlessRace.Common;

public class PlayerAchievementsModel : SqliteDataAccessModel {

	#region Singleton instance
	private static PlayerAchievementsModel _instance;

	/// <summary>
	/// Returns the cached instance if there is one, else the first one in the scene, else a new
	/// GameObject with the component added. Later calls reuse the cached instance.
	/// </summary>
	public static PlayerAchievementsModel Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(PlayerAchievementsModel)) as PlayerAchievementsModel;
				if (_instance == null) {
					GameObject singleton = new GameObject("_PlayerAchievementsModel");
					_instance = singleton.AddComponent<PlayerAchievementsModel>();
				}
			}
			return _instance;
		}
	}
	#endregion

	private string achievementsGameCenterPrefix = "musclerun.achievement.";

	/// <summary>
	/// Stage caps for the upgrade checks; a stage at or above its cap counts as maxed. These fields
	/// are public, so a serialized scene value can replace these defaults.
	/// </summary>
	public int EngineStagesCount = 20;
	public int TransmissionStagesCount = 10;
	public int SuspensionStagesCount = 10;
	public int BodyStagesCount = 5;

	public delegate void OnAchievement(PlayerAchievement a);
	public event OnAchievement onAchievement;

	/// <summary>
	/// These flags are static, so authentication and the bulk report each happen once per process,
	/// not once per instance or scene load.
	/// </summary>
	private static bool IsPlayGameServicesAuthCalled;
	private static bool IsAllAchievementsReported;

	public ViewModelCommon ViewModel;
	/// <summary>
	/// Maps a PlayerAchievement Id to its Play Games achievement id. ReportAchievement indexes this
	/// map directly, so any Id that can complete needs an entry here; an Id with no entry, such as
	/// 12, makes the indexer throw KeyNotFoundException.
	/// </summary>
	Dictionary<int,string> PlayGameAchievementsIDs = new Dictionary<int, string>{
		{1, "ACHIEVEMENT_ID_1"},
		{2, "ACHIEVEMENT_ID_2"},
		{3, "ACHIEVEMENT_ID_3"},
		{4, "ACHIEVEMENT_ID_4"},
		{5, "ACHIEVEMENT_ID_5"},
		{6, "ACHIEVEMENT_ID_6"},
		{7, "ACHIEVEMENT_ID_7"},
		{8, "ACHIEVEMENT_ID_8"},
		{9, "ACHIEVEMENT_ID_9"},
		{10, "ACHIEVEMENT_ID_10"},
		{11, "ACHIEVEMENT_ID_11"},
		{13, "ACHIEVEMENT_ID_13"},
		{14, "ACHIEVEMENT_ID_14"},
		{15, "ACHIEVEMENT_ID_15"},
		{16, "ACHIEVEMENT_ID_16"},
		{17, "ACHIEVEMENT_ID_17"},
		{18, "ACHIEVEMENT_ID_18"},
		{19, "ACHIEVEMENT_ID_19"},
		{20, "ACHIEVEMENT_ID_20"},
		{21, "ACHIEVEMENT_ID_21"},
		{22, "ACHIEVEMENT_ID_22"},
		{23, "ACHIEVEMENT_ID_23"},
		{24, "ACHIEVEMENT_ID_24"},
		{25, "ACHIEVEMENT_ID_25"},
		{26, "ACHIEVEMENT_ID_26"},
		{27, "ACHIEVEMENT_ID_27"},
		{28, "ACHIEVEMENT_ID_28"},
		{29, "ACHIEVEMENT_ID_29"},
		{30, "ACHIEVEMENT_ID_30"},
		{31, "ACHIEVEMENT_ID_31"},
		{32, "ACHIEVEMENT_ID_32"},
		{33, "ACHIEVEMENT_ID_33"},
		{34, "ACHIEVEMENT_ID_34"},
		{35, "ACHIEVEMENT_ID_35"},
		{36, "ACHIEVEMENT_ID_36"},
		{37, "ACHIEVEMENT_ID_37"},
		{38, "ACHIEVEMENT_ID_38"},
		{39, "ACHIEVEMENT_ID_39"},
		{40, "ACHIEVEMENT_ID_40"},
		{41, "ACHIEVEMENT_ID_41"},
		{42, "ACHIEVEMENT_ID_42"},
		{45, "ACHIEVEMENT_ID_45"},
		{46, "ACHIEVEMENT_ID_46"},
		{47, "ACHIEVEMENT_ID_47"},
		{48, "ACHIEVEMENT_ID_48"},
		{51, "ACHIEVEMENT_ID_51"},
		{54, "ACHIEVEMENT_ID_54"},
		{57, "ACHIEVEMENT_ID_57"},
		{60, "ACHIEVEMENT_ID_60"},
		{63, "ACHIEVEMENT_ID_63"},
		{66, "ACHIEVEMENT_ID_66"},
		{67, "ACHIEVEMENT_ID_67"},
		{68, "ACHIEVEMENT_ID_68"},
		{69, "ACHIEVEMENT_ID_69"},
		{70, "ACHIEVEMENT_ID_70"},
		{71, "ACHIEVEMENT_ID_71"},
		{72, "ACHIEVEMENT_ID_72"},
		{73, "ACHIEVEMENT_ID_73"},
		{78, "ACHIEVEMENT_ID_78"},
		{79, "ACHIEVEMENT_ID_79"},
		{80, "ACHIEVEMENT_ID_80"},
		{81, "ACHIEVEMENT_ID_81"},
		{82, "ACHIEVEMENT_ID_82"},
		{83, "ACHIEVEMENT_ID_83"},
		{84, "ACHIEVEMENT_ID_84"},
		{85, "ACHIEVEMENT_ID_85"}
	};
	
	private void Awake() {
		// This only asks for authentication. ReportAchievement checks isSignedIn itself, so
		// reports made before sign-in finishes are skipped.
		if (!IsPlayGameServicesAuthCalled) {
			PlayGameServices.authenticate();
			IsPlayGameServicesAuthCalled = true;
		}
	}

	private void OnEnable() {
		// Keeps a ViewModel assigned in the inspector; otherwise takes the first ViewModelCommon
		// in the scene. The Spend checks use it without a null check.
		if (ViewModel == null) { ViewModel = FindObjectOfType(typeof(ViewModelCommon)) as ViewModelCommon; }
	}

	protected override void Start () {
		if (!IsAllAchievementsReported) { ReportAchievements(); IsAllAchievementsReported = true; }
		base.Start();
	}

	private void ReportAchievements() {
		// Reports every row whose Count has reached MaxCount, so an unlock skipped while the
		// player was signed out is sent on a later launch.
		string query = "SELECT * FROM PlayerAchievement WHERE Count >= MaxCount;";
		List<PlayerAchievement> achs = dbManager.Query<PlayerAchievement>(query);
		foreach (var ach in achs) {
			ReportAchievement(ach.Id);
		}
	}

	public override void InitTable() {
		dbManager.CreateTable<PlayerAchievement>();
	}

	public override void DropIndex() {
		string query;
		// Each index is dropped by name only if it exists, so calling this again does nothing
		// further.
		query = "DROP INDEX IF EXISTS \"PlayerAchievement_Key\"";
		dbManager.Execute(query);
		query = "DROP INDEX IF EXISTS \"PlayerAchievement_Type\"";
		dbManager.Execute(query);
	}
	/// <summary>
	/// Looks up the row by its Key column, adds count, writes the new Count back, then checks for
	/// completion. It returns false for an unknown or already achieved key, so only the call that
	/// completes a row returns true. For a row one step from done, that call writes the count,
	/// reports it, fires onAchievement and returns true; every later call returns false without
	/// writing.
	/// </summary>
	public bool UpdateCount(string key, int count=1) {
		PlayerAchievement a = Get<PlayerAchievement>(key, "Key");
		if (a == null || a.IsAchieved()) { 
			return false; 
		}
		a.Count += count;
		string query = "UPDATE " + TableName + " SET Count = ? WHERE Key = ?";
		dbManager.Execute(query, new object[]{ a.Count, key });
		// When every row but one is done, this recurses on achv_common_1. The recursion stops once
		// that key is missing or achieved, because UpdateCount then returns false before writing.
		if (IsAllAchievementsCollected()) { 
			UpdateCount("achv_common_1");
		}
		bool isAchieved = a.IsAchieved();
		if (isAchieved) {
			ReportAchievement(a.Id);
			if (onAchievement != null) { onAchievement(a); }
		}
		return isAchieved;
	}

	/// <summary>
	/// Unlocks only while signed in and keeps no queue; ReportAchievements covers skipped ones on a
	/// later launch.
	/// </summary>
	private void ReportAchievement(int achId) {
		if (PlayGameServices.isSignedIn()) {
			PlayGameServices.unlockAchievement(PlayGameAchievementsIDs[achId], true);
		}
	}

	/// <summary>
	/// Unlike UpdateCount there is no null check here, so the key must name an existing row.
	/// </summary>
	public bool IsAchievementAchieved(string key) {
		return Get<PlayerAchievement>(key, "Key").IsAchieved();
	}

	/// <summary>
	/// Returns the row count and the sum of the given column as one SumCountRow, or null if the
	/// query fails. The table and column names are pasted into the SQL text.
	/// </summary>
	private SumCountRow QuerySumAndCount(string tableName, string summableColumn) {
 		string query = "SELECT COUNT(*) as Count, SUM("+summableColumn+") as Sum FROM "+tableName;
 		bool success;
 		SumCountRow result = dbManager.QueryFirstRecord<SumCountRow>(out success, query);

 		return success ? result : null;
 	}
 	/// <summary>
 	/// Same shape without the sum; a failed query gives 0.
 	/// </summary>
 	private int QueryCount(string tableName) {
 		string query = "SELECT COUNT(*) as Count FROM "+tableName;
 		bool success;
 		SumCountRow result = dbManager.QueryFirstRecord<SumCountRow>(out success, query);

 		return success ? result.Count : 0 ;
 	}
 	/// <summary>
 	/// Counts rows with Count at or above MaxCount, the same test ReportAchievements uses.
 	/// </summary>
 	private int QueryDoneCount(string tableName) {
 		string query = "SELECT COUNT(*) as Count FROM "+tableName+" WHERE Count >= MaxCount";
 		bool success;
 		SumCountRow result = dbManager.QueryFirstRecord<SumCountRow>(out success, query);
 		return success ? result.Count : 0 ;
 	}
 	public bool IsAllAchievementsCollected() {
 		// True when exactly one row is not yet done: with 60 rows, 59 must be done. Once all 60
 		// are done, this returns false again.
 		return QueryCount(TableName) - 1 == QueryDoneCount(TableName);
 	}

	/*
		*	Achievements
		*/

		public void PaintAllOfYourCarsAtLeastOnce() {
			// Sums the bought paints for each car. Each car needs at least two, because the
			// standard paint is always bought. An empty result leaves the flag true and grants the
			// achievement.
			string query = "SELECT CarId, SUM(isBought) as Sum FROM CarPaint GROUP BY CarId";
			List<SumCountRow> result = dbManager.Query<SumCountRow>(query);
			if (result != null) {
				bool isAllCarsPainted = true;
				for (int i = 0; i < result.Count; i++) {
					if (result[i].Sum <= 1) { // Standart are always bought
						isAllCarsPainted = false;
						break;
					}
				}
				if (isAllCarsPainted) { 
					UpdateCount("achv_garage_7", 1);
				}
			}
		}
		public void BuyHotRod(int carId) {
			if (carId == 6) { // 6 - Hot rod
				UpdateCount("achv_garage_2");
			}
		}
		public void BuySecondCar() {
			// The sum of IsBought over the table gives the number of bought cars; 2 or more
			// grants.
			SumCountRow row = QuerySumAndCount("PlayerCar", "IsBought");
			if (row.Sum >= 2) { 
				UpdateCount("achv_garage_1");
			}
		}
		public void BuyAllCars() {
			SumCountRow row = QuerySumAndCount("PlayerCar", "IsBought");
			// Every car is bought when the sum equals the row count, for example 8 rows with 8
			// bought.
			if (row.Count == row.Sum) { 
				UpdateCount("achv_garage_3");
			}
		}
		public void MakeFirstUpgrade() {
			UpdateCount("achv_garage_5");
		}
		public void PaintYourCar() {
			UpdateCount("achv_garage_6", 1);
		}
		public void TintYourCar() {
			UpdateCount("achv_garage_8", 1);
		}

		public void TintYourCarWithGradientTint(string materialName) {
			// Case-insensitive substring test, so "Gradient_Red" and "METAL_GRAD" both match.
			if (materialName.IndexOf("grad", StringComparison.OrdinalIgnoreCase) >= 0) {
				UpdateCount("achv_garage_9", 1);
			}
		}

		public void TintAllOfYourCars() {
			// Grouping gives one row per car that has at least one bought tint. The second query
			// counts the distinct cars in CarTint, and equal counts grant.
			string query = "SELECT * FROM CarTint WHERE IsBought > 0 GROUP BY CarId";
			List<EndlessRace.Cars.CarTint> result = dbManager.Query<EndlessRace.Cars.CarTint>(query);
			bool success;
			SumCountRow carsCount = dbManager.QueryFirstRecord<SumCountRow>(out success, "SELECT COUNT(*) AS Count FROM (SELECT CarId FROM CarTint GROUP BY CarId)");
			if (result != default(List<EndlessRace.Cars.CarTint>) && success && result.Count == carsCount.Count) { 
				UpdateCount("achv_garage_10", 1);
			}
		}
		public void ChangeCarWheels() {
			UpdateCount("achv_garage_11", 1);
		}
		public void ChangeCarExhaust() {
			UpdateCount("achv_garage_12", 1);
		}

		public void UpgradeToMaximumOneParameterOfYourCar(EndlessRace.Cars.PlayerCar car) {
			CarInstalledUpgrades installedUpgrades;
			bool result = QueryCarInstalledUpgrades(car, out installedUpgrades);
			// A single parameter at its cap is enough. A failed lookup grants nothing.
			if (result && (installedUpgrades.Body >= BodyStagesCount  ||
				installedUpgrades.Engine >= EngineStagesCount         ||
				installedUpgrades.Suspension >= SuspensionStagesCount ||
				installedUpgrades.Transmission >= TransmissionStagesCount)) { 
				UpdateCount("achv_garage_13", 1);
			}

		}

		public void UpgradeToTheMaximumAllYourCars() {
			// Every upgrade row must be maxed in all four parameters. With an empty table both
			// counts are 0, so the achievement is granted.
			string query = "SELECT * FROM CarInstalledUpgrades";
 			List<CarInstalledUpgrades> result = dbManager.Query<CarInstalledUpgrades>(query);
 			int installedUpgradesCount = 0;
 			foreach (var installedUpgrades in result) {
 				if (installedUpgrades.Body >= BodyStagesCount 
 					&& installedUpgrades.Engine >= EngineStagesCount
 					&& installedUpgrades.Suspension >= SuspensionStagesCount
 					&& installedUpgrades.Transmission >= TransmissionStagesCount) 
 				{ installedUpgradesCount++; }
 			}
 			if (result.Count == installedUpgradesCount) { UpdateCount("achv_garage_18", 1); }
		}

		public void UpgradeToTheMaximumOneOfYourCar(EndlessRace.Cars.PlayerCar car) {
			// The car argument is not used; the check scans all cars with a threshold of one.
			UpgradeToTheMaximumYourCars(1);
		}
		public void UpgradeToTheMaximum2YourCars() {
			UpgradeToTheMaximumYourCars(2);
		}
		public void UpgradeToTheMaximum3YourCars() {
			UpgradeToTheMaximumYourCars(3);
		}

		public void UpgradeToTheMaximumYourCars(int carsNum) {
			string query = "SELECT * FROM CarInstalledUpgrades";
 			List<CarInstalledUpgrades> result = dbManager.Query<CarInstalledUpgrades>(query);
 			int installedUpgradesCount = 0;
 			foreach (var installedUpgrades in result) {
 				if (installedUpgrades.Body >= BodyStagesCount 
 					&& installedUpgrades.Engine >= EngineStagesCount
 					&& installedUpgrades.Suspension >= SuspensionStagesCount
 					&& installedUpgrades.Transmission >= TransmissionStagesCount) 
 				{ installedUpgradesCount++; }
 			}
 			// At least carsNum cars must be maxed. For example, with 2 cars maxed, carsNum 1 and 2
 			// both grant.
 			if (installedUpgradesCount >= carsNum) { 
 				// Only 1, 2 and 3 map to keys; other values scan the table but grant nothing.
 				if (carsNum == 1) { UpdateCount("achv_garage_14", 1); }
 				if (carsNum == 2) { UpdateCount("achv_garage_22", 1); }
 				if (carsNum == 3) { UpdateCount("achv_garage_23", 1); }
 			}
		}

		public void Spend100000() {
			// Compares the total money spent, as reported by the statistics model, against each
			// threshold. ViewModel and its RootCommon must already be set.
			int moneySpent = ViewModel.RootCommon.ModelStatistics.QueryMoneySpent();
			if (moneySpent >= 100000) { UpdateCount("achv_garage_15", 1); }
		}
		public void Spend500000() {
			int moneySpent = ViewModel.RootCommon.ModelStatistics.QueryMoneySpent();
			if (moneySpent >= 500000) { UpdateCount("achv_garage_16", 1); }
		}
		public void Spend1000000() {
			int moneySpent = ViewModel.RootCommon.ModelStatistics.QueryMoneySpent();
			if (moneySpent >= 1000000) { UpdateCount("achv_garage_17", 1); }
		}

		public void BuySomethingInTheShop() { 
			UpdateCount("achv_garage_24", 1);
		}

		public void DriveEachCarsAtLeastOnce() { 
			SumCountRow row = QuerySumAndCount("PlayerCar", "IsBreakIn");
			// The sum of IsBreakIn reaches the row count only when every car has been driven, for
			// example 8 of 8.
			if (row.Sum == row.Count) { 
				UpdateCount("achv_garage_4");
			}
			
		}

		public void MakeScreenshotAndPostItToFacebook() {
			UpdateCount("achv_common_4", 1);
		}

		public void LeaveReviewAboutGame() {
			UpdateCount("achv_common_5", 1);
		}

		public bool IsReviewAboutGamePosted() {
			// Same as IsAchievementAchieved for the review key, again with no null check.
			PlayerAchievement ach = Get<PlayerAchievement>("achv_common_5", "Key");
			return ach.IsAchieved();
		}

		public void UpgradeAnyCarParameterTo5Stage(EndlessRace.Cars.PlayerCar car) {
			CarInstalledUpgrades installedUpgrades;
			bool result = QueryCarInstalledUpgrades(car, out installedUpgrades);
			// With the default caps, stage 5 is already the Body maximum, so for Body this test
			// means fully upgraded.
			if (result && (installedUpgrades.Body >= 5  ||
				installedUpgrades.Engine >= 5         	||
				installedUpgrades.Suspension >= 5     	||
				installedUpgrades.Transmission >= 5)) { 
				UpdateCount("achv_garage_19", 1);
			}

		}
		public void UpgradeAllCarParametersTo5Stage(EndlessRace.Cars.PlayerCar car) {
			CarInstalledUpgrades installedUpgrades;
			bool result = QueryCarInstalledUpgrades(car, out installedUpgrades);
			// All four parameters of this one car must be at stage 5 or higher.
			if (result && ( 
				installedUpgrades.Body >= 5   &&
				installedUpgrades.Engine >= 5 &&
				installedUpgrades.Suspension >= 5 &&
				installedUpgrades.Transmission >= 5)) { 
				UpdateCount("achv_garage_20", 1);
			}
		}

		public void UpgradeEngineToMaximumOneOfYourCars(EndlessRace.Cars.PlayerCar car) {
			CarInstalledUpgrades installedUpgrades;
			bool result = QueryCarInstalledUpgrades(car, out installedUpgrades);
			if (result && (installedUpgrades.Engine >= EngineStagesCount)) { 
				UpdateCount("achv_garage_21", 1);
			}

		}

		private bool QueryCarInstalledUpgrades(EndlessRace.Cars.PlayerCar car, out CarInstalledUpgrades installedUpgrades) {
			string query = "SELECT * FROM CarInstalledUpgrades WHERE CarId = ?";
			bool success;
			// Returns the first upgrade row for car.Id. Callers read installedUpgrades only when
			// this returns true.
			installedUpgrades = dbManager.QueryFirstRecord<CarInstalledUpgrades>(out success, query, car.Id);
			return success;
		}

		public void Earn100000() {
			// Unlike the Spend checks, a missing statistics model skips the check. ps.Value is
			// compared as the total earned.
			if (ViewModel.RootCommon.ModelStatistics != null) {
				PlayerStatistics ps = ViewModel.RootCommon.ModelStatistics.QueryMoneyEarned();
				if (ps.Value >= 100000) { UpdateCount("achv_driving_15", 1); }
			}
		}
		public void Earn500000() {
			if (ViewModel.RootCommon.ModelStatistics != null) {
				PlayerStatistics ps = ViewModel.RootCommon.ModelStatistics.QueryMoneyEarned();
				if (ps.Value >= 500000) { UpdateCount("achv_driving_16", 1); }
			}
		}
		public void Earn1000000() {
			if (ViewModel.RootCommon.ModelStatistics != null) {
				PlayerStatistics ps = ViewModel.RootCommon.ModelStatistics.QueryMoneyEarned();
				if (ps.Value >= 1000000) { UpdateCount("achv_driving_17", 1); }
			}
		}
	/* END of achiements */
}

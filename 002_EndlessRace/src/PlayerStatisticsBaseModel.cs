/*
 * Stores player statistics as Key/Value rows of the PlayerStatistics table, with helpers that keep
 * a maximum, add to a total or track money earned. The distance and earned-money totals are pushed
 * to Play Games leaderboards when the player is signed in. Spent money is kept in PlayerPrefs
 * instead of the table.
 */
using UnityEngine;

public class PlayerStatisticsBaseModel : SqliteDataAccessModel
{
		string TotalDistanceScoreId = "YOUR_GAMECENTER_TOTAL_DISTANCE_LEADERBOARD_ID";
		string CreditsOverallScore = "YOUR_GAMECENTER_CREDITS_OVERALL_LEADERBOARD_ID";

		string TotalDistanceScoreIdAndroid = "YOUR_PLAY_GAMES_TOTAL_DISTANCE_LEADERBOARD_ID";
		string CreditsOverallScoreAndroid = "YOUR_PLAY_GAMES_CREDITS_OVERALL_LEADERBOARD_ID";

		public override void InitTable ()
		{

				dbManager.CreateTable<EndlessRace.PlayerStatistics> ();

		}

		public override void DropIndex ()
		{
				string query = "DROP INDEX IF EXISTS \"PlayerStatistics_Key\"";

				dbManager.Execute (query);
		}



		/// <summary>
		/// Raises the stored value only if the new one is larger, and reports whether a row
		/// changed. For example, stored 120 with value 150 updates and returns true, while value
		/// 100 or an unknown key returns false.
		/// </summary>
		public bool SetNewResult (string key, int value)
		{
				string query = "UPDATE " + TableName + " SET Value = ? WHERE Key = ? AND Value < ?";

				return dbManager.Execute (query, value, key, value) > 0;

		}

		public void IncreaseValue (string key, int value)
		{

				// Reads the current row first, so the key must already exist; the new total is
				// computed from this read, not in SQL.
				float currentValue = this.Get<EndlessRace.PlayerStatistics> (key, "Key").Value;

				string query = "UPDATE " + TableName + " SET Value = ? WHERE Key = ?";

				dbManager.Execute (query, currentValue + value, key);

				
				if (key == "Total distance") {
						int val = (int)currentValue + value;
						ReportScore (TotalDistanceScoreIdAndroid, val);
				}
		}


		public void IncreaseSpentMoney (int value)
		{
				int spentMoney = PlayerPrefs.GetInt ("Money spent");

				PlayerPrefs.SetInt ("Money spent", spentMoney + value);
		}

		public int QueryMoneySpent ()
		{

				return PlayerPrefs.GetInt ("Money spent");

		}

		public EndlessRace.PlayerStatistics QueryMoneyEarned ()
		{
				string query = "SELECT * FROM PlayerStatistics WHERE Key = ?";

				bool found;

				var record = dbManager.QueryFirstRecord<EndlessRace.PlayerStatistics> (out found, query,
				                                                                    "Overall amount of money");

				return found ? record : null;

		}

		/// <summary>
		/// The money-earned row must already exist. For example, stored 1000 with diff 250 writes
		/// 1250, and 1250 is submitted only if the update touched a row.
		/// </summary>
		public void UpdateOverallAmount(int diff)
		{
				var moneyEarned = QueryMoneyEarned ();
				int value = moneyEarned.Value + diff;

				string query = "UPDATE " + TableName + " SET Value = ? WHERE Key = 'Overall amount of money'";

				var statisticsRecordsUpdated=dbManager.Execute (query, value);

				if(statisticsRecordsUpdated>0){
					ReportScore (CreditsOverallScoreAndroid, value);
				}
		}

		private void ReportScore (string leaderboardId, long score)
		{
			if (PlayGameServices.isSignedIn ()) {
				PlayGameServices.submitScore (leaderboardId,score);
			}
		}

}

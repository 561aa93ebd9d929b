/*
 * Carries the results of a run as a single live instance reachable through currentArgs: points,
 * cash breakdown, competition place and quest outcomes. Awake keeps the first instance and
 * destroys later ones, and OnDestroy clears the static reference. Initialize copies the cash and
 * achievement totals out of Player's current state.
 */
using System.Linq;
using UnityEngine;
using Assets._Common.Scripts;

public class EndGameArgs : MonoBehaviour {
	public static EndGameArgs currentArgs = null;

	public enum Type {
		FreeRide,
		Competition,
		Quest,
		Heles
	}

	public Type type;

	public bool nextActive;

	public Death.Type deathType;

	public int totalPoints;
	public int pointsCash; // from points
	public int bonusCash; // from item bonus
	public int achievementsCash;
	public int questCash;
	public int totalCash;
	public int totalCashEarned;

	public bool success; // false - longjump, failure
	public int place; // competition place
	public int reward; // money reward for place

	public float time;

	public int[] succeeded; // quests
	public int[] failed; // quests

	public int[] todo;
	public int level;

	public string[] achievements; // achievements done
	public int compIndex = 1;

	void Awake() {
		// A later instance destroys its own GameObject, so only the first one registers.
		if (currentArgs != null) {
			Destroy(gameObject);
			return;
		}
		currentArgs = this;
	}

	public void Initialize()
	{
		// With no current player, every figure keeps its previous value.
		if (Player.current == null)
		{
			return;
		}

		totalPoints = Player.cash.points;
		pointsCash = Player.cash.points2Cash;

		bonusCash = Player.cash.totalBonus;

		achievementsCash = Player.cash.totalAchievement;

		questCash = Player.cash.totalQuest;

		reward = Player.cash.totalReward;

		// Sums the five parts read above; totalCashEarned is read separately from
		// Player.cash.total and is not derived from this sum.
		totalCash = pointsCash + bonusCash + achievementsCash + reward + questCash;

		totalCashEarned = Player.cash.total;

		achievements = CollectionUtils.ToArray<string>(Player.stats.doneAchievements);
	}

	void OnDestroy() {
		// Only the registered instance clears the reference, so a destroyed duplicate leaves it in
		// place.
		if (currentArgs == this) {
			currentArgs = null;
		}
	}

}

/*
 * Reports Game Center score and achievement responses to the Unity log, with successes as info
 * lines and failures as errors. The test-mode and connection-state handlers have empty bodies.
 */
using UnityEngine;

public class GameCenterEventListener : MonoBehaviour {

	public bool TestMode = false;

	// Use this for initialization
	void Start () {
		if (TestMode) {
		}
	}

	void GameCenter_ConnectionState(bool online) {
	}

	void GameCenter_ResponseScoresSuccess (string _playerID, long _scores, string _categoryID)
	{
		// For example, player p1 with 120 in table t logs "p1 player have 120 scores in t table".
		Debug.Log(string.Format("{0} player have {1} scores in {2} table", _playerID, _scores, _categoryID));
	}

	void GameCenter_ResponseScoresFailed (string _playerID, string _error, string _categoryID)
	{
		Debug.LogError(string.Format("Cant retrive scores for player {0} from table {1}: {2}", _playerID, _categoryID, _error));
	}

	void GameCenter_ResponseAchievementsFailed (string _Error)
	{
		Debug.LogError(_Error);
	}


}

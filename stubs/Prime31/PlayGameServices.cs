// Stand-in for the Prime31 Play Game Services plugin: never signed in. authenticate and loadPlayer report
// failure through GPGManager, leaderboard queries raise loadScoresFailedEvent, scores and achievements are dropped.
public static class PlayGameServices
{
	const string NotSignedIn = "Not signed in: no Play Game Services here";

	public static void enableDebugLog(bool shouldEnable)
	{
	}

	public static bool isSignedIn()
	{
		return false;
	}

	public static void authenticate()
	{
		GPGManager.AuthenticationFailed(NotSignedIn);
	}

	/// <summary>The local player while not signed in: no id.</summary>
	public static GPGPlayerInfo getLocalPlayerInfo()
	{
		return new GPGPlayerInfo();
	}

	public static void loadPlayer(string playerId)
	{
		GPGManager.LoadPlayerCompleted(null, NotSignedIn);
	}

	public static void loadProfileImageForUri(string uri)
	{
	}

	public static void loadScoresForLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool isSocial, bool personalWindow)
	{
		GPGManager.LoadScoresFailed(leaderboardId, NotSignedIn);
	}

	public static void submitScore(string leaderboardId, long score)
	{
	}

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
	}
}

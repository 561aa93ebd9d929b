// Stand-in for the Prime31 Play Game Services event manager: the events the game joins, plus the failure events
// the stand-in raises (synchronously, inside the call that fails).
using System;
using System.Collections.Generic;

public static class GPGManager
{
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<string> authenticationFailedEvent;
	public static event Action<GPGPlayerInfo, string> loadPlayerCompletedEvent;
	public static event Action<List<GPGScore>> loadScoresSucceededEvent;
	public static event Action<string, string> loadScoresFailedEvent;
	public static event Action<string> profileImageLoadedAtPathEvent;

	internal static void AuthenticationFailed(string error)
	{
		if (authenticationFailedEvent != null) authenticationFailedEvent(error);
	}

	internal static void LoadPlayerCompleted(GPGPlayerInfo player, string error)
	{
		if (loadPlayerCompletedEvent != null) loadPlayerCompletedEvent(player, error);
	}

	internal static void LoadScoresFailed(string leaderboardId, string error)
	{
		if (loadScoresFailedEvent != null) loadScoresFailedEvent(leaderboardId, error);
	}
}

// Stand-in for the Prime31 Play Game Services data types the game reads: player info, leaderboard score, time scope.
public class GPGPlayerInfo
{
	public string playerId;
}

public class GPGScore
{
	public string playerId;
	public string displayName;
	public string formattedScore;
	public long rank;
	public string avatarUrl;
}

public enum GPGLeaderboardTimeScope
{
	GPGLeaderboardTimeScopeAllTime
}

/// <summary>
/// Five competition result measures with explicit, consecutive values 0 through 4.
/// </summary>
public enum CompetitionResult
{
    Distance = 0,
    CollectedItems = 1,
    CollectedPoints = 2,
    NearMisses = 3,
    Crashes = 4,
}

/// <summary>
/// Each named type is one bit, so values combine by OR; Unknown is 0.
/// </summary>
public enum CompetitionType
{
    Unknown = 0,
    Distance = 1 << 0,
    DistanceNoCrashes = 1 << 1,
    Bonus = 1 << 2,
    NearMiss = 1 << 3,
    FuelDistance = 1 << 4,
    NoBonus = 1 << 5,
    DistanceNoLights = 1 << 6,
    BonusCash = 1 << 7
}

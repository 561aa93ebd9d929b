/*
 * Row type for the Competition table, stored through SimpleSQL. It holds a competition's text, the
 * reward and time for each of the first three places, its rule type and map segments, the player's
 * best place and a four-channel color mask. The IsFirstPlace, IsSecondPlace and IsThirdPlace
 * helpers compare Place with 1, 2 and 3.
 */
using SimpleSQL;

public class Competition {
    [PrimaryKey, Indexed]
    public int Id { get; set; }
    [NotNull]
    public string Title { get; set; }
    [NotNull]
    public string Description { get; set; }
    [NotNull]
    public string ShortDescription { get; set; }
    [NotNull]
    public int Reward1P { get; set; }
    [NotNull]
    public int Reward2P { get; set; }
    [NotNull]
    public int Reward3P { get; set; }
    [NotNull]
    public float Time1P { get; set; }
    [NotNull]
    public float Time2P { get; set; }
    [NotNull]
    public float Time3P { get; set; }
    /// <summary>
    /// Param1 and Param2 are nullable at the database level, unlike the reward and time columns.
    /// </summary>
    public float Param1 { get; set; }
    public float Param2 { get; set; }
    [NotNull]
    public Types Type { get; set; }
    public enum Types {
        Distance,
        Bonus,
        NearMiss,
        FuelDistance,
        NoBonus
    }
    [NotNull]
    public string MapSegments { get; set; }
    [NotNull]
    public bool IsNight { get; set; }
    /// <summary>
    /// Place has no NotNull constraint; CompetitionModel treats any value outside 1 to 3 as not yet
    /// placed.
    /// </summary>
    public int Place { get; set; }
    public InfoTypes InfoType { get; set; }
    /// <summary>
    /// InfoTypes is a separate set from Types and adds values such as NoCrash, Night and Money.
    /// </summary>
    public enum InfoTypes { Distance, NoCrash, Bonus, NearMiss, FuelDistance, NoBonus, Night, Money, NightNoCrash }
    public float ColorMaskR { get; set; }
    public float ColorMaskG { get; set; }
    public float ColorMaskB { get; set; }
    public float ColorMaskA { get; set; }

    public bool IsFirstPlace() {
        return Place == 1;
    }

    public bool IsSecondPlace() {
        return Place == 2;
    }

    public bool IsThirdPlace() {
        return Place == 3;
    }
}

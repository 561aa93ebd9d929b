/// <summary>
/// Five lottery reward kinds with explicit consecutive values 0 through 4.
/// </summary>
public enum LotteryRewardType
{
    Recovery = 0,
    Magnet = 1,
    Money90000 = 2,
    Money200000 = 3,
    Money2000000 = 4
}

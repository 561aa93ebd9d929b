/// <summary>
/// Tapjoy view kinds with explicit values 0, 1 and 2.
/// </summary>
public enum TapjoyViewType
{
    OFFERWALL = 0,
    FULL_SCREEN_AD = 1,
    VIDEO_AD = 2
} 

/// <summary>
/// Single-bit effect flags, combinable by OR; Unknown 0 means none set.
/// </summary>
public enum PlayerEffectType
{
    Unknown = 0,
    Turbo = 1 << 0,
    Anchor = 1 << 1,
    Oil = 1 << 2,
    Invincibility = 1 << 3,
    Flash = 1 << 4,
    Magnate = 1 << 5
}

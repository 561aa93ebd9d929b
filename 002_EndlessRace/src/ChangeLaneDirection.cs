/// <summary>
/// Lane-change choices with implicit values: Left 0, Right 1, Random 2.
/// </summary>
public enum ChangeLaneDirection
{
    Left,
    Right,
    Random
}

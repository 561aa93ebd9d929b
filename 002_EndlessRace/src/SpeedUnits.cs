/// <summary>
/// Three speed units, implicitly numbered 0, 1, 2 in declared order.
/// </summary>
public enum SpeedUnits { Ms, Kmh, Mph }

/// <summary>
/// Two track kinds with implicit values: Day is 0, Night is 1.
/// </summary>
public enum TrackType { Day, Night }

/// <summary>
/// Callback type that takes no arguments and returns nothing to callers.
/// </summary>
public delegate void CamOnNewPivotDelegate();

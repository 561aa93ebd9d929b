/// <summary>
/// Callback type receiving a screenshot path string and returning nothing.
/// </summary>
public delegate void ScreenshotDelegate(string path);

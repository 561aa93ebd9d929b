// The graphics chips that have their own PerformanceSetting; each member's [Description] is the chip's SystemInfo.graphicsDeviceName.
public enum GPUID
{
	/// <summary>
	/// No chip: without a description it matches no device, as for the default setting.
	/// </summary>
	Unknown = 0
}

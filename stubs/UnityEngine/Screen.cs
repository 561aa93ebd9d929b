// Engine stand-in (UnityEngine.Screen, ScreenOrientation, SystemInfo): the device as the host describes it (settable).
namespace UnityEngine
{
	public enum ScreenOrientation
	{
		LandscapeLeft = 3
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
	}

	public static class SystemInfo
	{
		public static string graphicsDeviceName = "Engine stand-in (no GPU)";
		public static bool supportsImageEffects = true;
		public static int systemMemorySize = 2048;
	}
}

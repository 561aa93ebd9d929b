// The store plug-in settings: the Google Play licence key that billing starts with. Left empty: no key is made up.
public static class PluginConfigs
{
	public const string LICENSE_PUBLIC_KEY = "";
}

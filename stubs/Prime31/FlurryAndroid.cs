// Stand-in for the Prime31 Flurry analytics plugin (Android): nothing is sent or kept.
public static class FlurryAndroid
{
	public static void onStartSession(string apiKey, bool initializeInBackground, bool enableCrashReporting)
	{
	}

	public static void logEvent(string eventName)
	{
	}
}

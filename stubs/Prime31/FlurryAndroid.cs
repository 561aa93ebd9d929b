// Stand-in for the Prime31 Flurry analytics plugin (Android): nothing is sent; the session key and the logged
// event names are recorded.
using System.Collections.Generic;

public static class FlurryAndroid
{
	public static string sessionApiKey;
	/// <summary>Event names logged, in order.</summary>
	public static readonly List<string> Events = new List<string>();

	public static void onStartSession(string apiKey, bool initializeInBackground, bool enableCrashReporting)
	{
		sessionApiKey = apiKey;
	}

	public static void logEvent(string eventName)
	{
		Events.Add(eventName);
	}
}

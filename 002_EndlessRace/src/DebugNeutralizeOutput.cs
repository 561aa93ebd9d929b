// A log that is switched off: what the game sends here (each field PlayerPrefsSerializer loads) is dropped.
public static class DebugNeutralizeOutput
{
	public static void Log(string message)
	{
	}
}

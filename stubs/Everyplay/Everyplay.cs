// Stand-in for the Everyplay SDK: recording is not supported here; a sharing request shows nothing.
public static class Everyplay
{
	public static bool IsRecordingSupported()
	{
		return false;
	}

	public static void ShowSharingModal()
	{
	}
}

// Stand-in for the Everyplay SDK: recording is not supported here; a sharing request is recorded and shows nothing.
using System.Collections.Generic;

public static class Everyplay
{
	/// <summary>What the game asked for, one line per call, in order.</summary>
	public static readonly List<string> Requests = new List<string>();

	public static bool IsRecordingSupported()
	{
		return false;
	}

	public static void ShowSharingModal()
	{
		Requests.Add("ShowSharingModal");
	}
}

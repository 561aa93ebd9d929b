// Stand-in for the Tapjoy Unity SDK (old static API): the offer wall never loads; each request is recorded.
using System.Collections.Generic;

public static class TapjoyPlugin
{
	/// <summary>What the game asked for, one line per call, in order.</summary>
	public static readonly List<string> Requests = new List<string>();

	public static void ShowOffers()
	{
		Requests.Add("ShowOffers");
	}
}

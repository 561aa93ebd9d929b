// Stand-in for the Tapjoy Unity SDK (old static API): the offer wall never loads.
public static class TapjoyPlugin
{
	public static void ShowOffers()
	{
	}
}

// Stand-in for the Prime31 Etcetera plugin (Android): not on Android. Every call is recorded in Requests;
// alerts and the review prompt are answered at once as dismissed (alertButtonClickedEvent with the dismissing
// button), and gallery saves fail.
using System.Collections.Generic;

public static class EtceteraAndroid
{
	/// <summary>What the game asked for, one line per call, in order.</summary>
	public static readonly List<string> Requests = new List<string>();

	public static void showAlert(string title, string message, string positiveButton)
	{
		Requests.Add("showAlert " + title + ": " + message);
		EtceteraAndroidManager.AlertButtonClicked(positiveButton);
	}

	public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isAmazonAppStore)
	{
		Requests.Add("askForReview " + title + ": " + message);
		EtceteraAndroidManager.AlertButtonClicked("Cancel");
	}

	public static void scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData, int requestCode)
	{
		Requests.Add("scheduleNotification " + requestCode + " in " + secondsFromNow + " s: " + title + ": " + subtitle);
	}

	public static void cancelNotification(int requestCode)
	{
		Requests.Add("cancelNotification " + requestCode);
	}

	public static bool saveImageToGallery(string pathToPhoto, string title)
	{
		Requests.Add("saveImageToGallery " + pathToPhoto + ": " + title);
		return false;
	}
}

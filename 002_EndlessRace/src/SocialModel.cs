/*
 * Handles sharing, local reminders and the review prompt on Android. Start locates the view model
 * and reschedules local notifications. If the achievement model has no review recorded, Start also
 * opens the EtceteraAndroid review prompt; the two plugin events subscribed in OnEnable route back
 * into that achievement model to record the review. Sharing builds Android send intents through
 * the JNI bridge and starts them from Unity's current activity.
 */
using System;
using System.Collections.Generic;
using EndlessRace.Common;
using UnityEngine;

public class SocialModel : MonoBehaviour {

    private const string GameLink = "http://game-page.example";

    public ViewModelCommon ViewModel;
	private static SocialModel _instance;
    private bool _hasPublishActions = false;

    private string TwitterConsumerKey = "YOUR_TWITTER_CONSUMER_KEY";
    private string TwitterConsumerSecret = "YOUR_TWITTER_CONSUMER_SECRET";
    private string TwitterPostStatusMsg = "Screenshot from #MuscleRun";

    private bool isLeaveReviewDialog = false;
    private bool _flag;

	#region Static		
	public static SocialModel Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(SocialModel)) as SocialModel;
				
				if (_instance == null)
				{
					GameObject go = new GameObject("_SocialModel");
					_instance = go.AddComponent<SocialModel>();	
				}
			}
			return _instance; 
		}
	}
    public bool HasPublishActions
    {
        get { return _hasPublishActions; }
    }
	#endregion
    #region MonoBehaviour
    /// <summary>
    /// Subscribed here and removed in OnDisable, so disabled or destroyed instances stop receiving
    /// the plugin's static events.
    /// </summary>
    private void OnEnable()
    {
        EtceteraAndroidManager.alertButtonClickedEvent += alertReviewDlgButtonClicked;
        EtceteraAndroidManager.askForReviewWillOpenMarketEvent += askForReviewWillOpenMarket;
    }

    /// <summary>
    /// ViewModel must be assigned or present in the scene, as Start dereferences it right after the
    /// lookup.
    /// </summary>
    public void Start()
    {
        if (ViewModel == null)
        {
            ViewModel = (ViewModelCommon)FindObjectOfType(typeof(ViewModelCommon));
        }
        ScheduleLocalPushNotifications();
        
        if (!ViewModel.RootCommon.ModelAchievement.IsReviewAboutGamePosted())
        {
            isLeaveReviewDialog = true;
            AskForReview(Localization.Localize("Leave a review"), Localization.Localize("Leave a review about game"), "YOUR_APP_ID");
        }
    }
    #endregion

    public void PostAchievementText(string name, string description)
    {
        // Builds one line of text from the achievement name and description and shares it through
        // the plain-text send intent.
        string message = "I achieved '" + name + " : " + description + "' in Muscle Run! http://game-page.example";

        PostTextNative(message);
    }

    public void PostImageNative(string path, string message = GameLink)
    {
        AndroidJavaClass intent = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intent.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "*/*");
        intentObject.Call<AndroidJavaObject>("putExtra", intent.GetStatic<string>("EXTRA_SUBJECT"), "Muscle Run ");
        intentObject.Call<AndroidJavaObject>("putExtra", intent.GetStatic<string>("EXTRA_TITLE"), "Muscle Run ");
        intentObject.Call<AndroidJavaObject>("putExtra", intent.GetStatic<string>("EXTRA_TEXT"), message);
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaClass fileClass = new AndroidJavaClass("java.io.File");
        AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", path);
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", new object[] { fileObject });
        // The image is attached as a file URI only when the path exists on disk; otherwise the
        // intent carries just the subject, title and text.
        bool fileExists = fileObject.Call<bool>("exists");
        Debug.Log("File exist : " + fileExists);
        if (fileExists)
        {
            intentObject.Call<AndroidJavaObject>("putExtra", intent.GetStatic<string>("EXTRA_STREAM"), uriObject);
        }
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        // Starting the activity hands the intent to the system, which chooses the receiving app;
        // the call does not wait for the share to finish.
        currentActivity.Call("startActivity", intentObject);
    }

    public void PostTextNative(string message)
    {
        AndroidJavaClass intent = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intent.GetStatic<string>("ACTION_SEND"));
        // Same intent as PostImageNative, but typed as plain text and never carrying a file.
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intent.GetStatic<string>("EXTRA_SUBJECT"), "Muscle Run ");
        intentObject.Call<AndroidJavaObject>("putExtra", intent.GetStatic<string>("EXTRA_TITLE"), "Muscle Run ");
        intentObject.Call<AndroidJavaObject>("putExtra", intent.GetStatic<string>("EXTRA_TEXT"), message);
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }

    #region notifications

    void ScheduleLocalPushNotifications()
    {
        int notificationsPerDay = 4;

        // Clears notification ids 0 to 43 (4 times 11) before scheduling, so each start replaces
        // earlier reminders instead of stacking them.
        for (int i = 0; i < notificationsPerDay * 11; i++)
        {
            EtceteraAndroid.cancelNotification(i);
        } 
        List<long> one = new List<long>();
        List<long> two = new List<long>();
        List<long> three = new List<long>();

        DateTime timeOne, timeTwo, timeThree, timeDebug;

        // Each time moves to a fixed hour with minutes zeroed and the current seconds kept: at
        // 09:40 timeThree becomes tomorrow 12:00, about 94800 seconds away, while timeTwo lands
        // two days ahead at 13:00.
        timeOne = DateTime.Now.AddDays(8-(int)DateTime.Now.DayOfWeek);
        timeOne = timeOne.AddHours(11-DateTime.Now.Hour);
        timeOne = timeOne.AddMinutes(-DateTime.Now.Minute);
        // Delays are stored as whole seconds from now, truncated by the cast to long.
        one.Add((long)(timeOne - DateTime.Now).TotalSeconds);

        timeTwo = DateTime.Now.AddDays(2);
        timeTwo = timeTwo.AddHours(13 - DateTime.Now.Hour);
        timeTwo = timeTwo.AddMinutes(-DateTime.Now.Minute);
        two.Add((long)(timeTwo - DateTime.Now).TotalSeconds);

        timeThree = DateTime.Now.AddDays(1);
        timeThree = timeThree.AddHours(12 - DateTime.Now.Hour);
        timeThree = timeThree.AddMinutes(-DateTime.Now.Minute);
        three.Add((long)(timeThree - DateTime.Now).TotalSeconds);

        timeDebug = DateTime.Now.AddMinutes(3);
        timeDebug = timeDebug.AddSeconds(-DateTime.Now.Second);
        List<long> debug = new List<long>();
        debug.Add((long)(timeDebug - DateTime.Now).TotalSeconds);

        // Ten more steps give eleven entries per list: timeTwo every three days, timeThree every
        // day, timeOne weekly, and the debug times a minute apart.
        for (int i = 0; i < 10; i++)
        {
            timeOne = timeOne.AddDays(7);
            one.Add((long)(timeOne - DateTime.Now).TotalSeconds);
 
            timeTwo = timeTwo.AddDays(3);
            two.Add((long)(timeTwo - DateTime.Now).TotalSeconds);
 
            timeThree = timeThree.AddDays(1);
            three.Add((long)(timeThree - DateTime.Now).TotalSeconds);
 
            timeDebug = timeDebug.AddMinutes(1);
            debug.Add((long)(timeDebug - DateTime.Now).TotalSeconds);

        }
        
        // Each of the eleven steps schedules one reminder from two and one daily event from three,
        // with ids i * 4 + 1 and i * 4 + 2, e.g. 1 and 2 at i = 0 and 41 and 42 at i = 10, all
        // inside the cancelled range.
        for (int i = 0; i < one.Count; i++)
        {
            // The integer overload of Range excludes its maximum, so the reminder text key ends in
            // 1 to 5.
            int rnd1to5 = UnityEngine.Random.Range(1, 6);
            EtceteraAndroid.scheduleNotification(two[i], "Muscle Run", Localization.Localize("Push_Reminder_" + rnd1to5.ToString()), Localization.Localize("Push_Reminder_" + rnd1to5.ToString()), "extra", i * notificationsPerDay + 1);
            EtceteraAndroid.scheduleNotification(three[i], "Muscle Run", Localization.Localize("Push_Daily_Event"), Localization.Localize("Push_Daily_Event"), "extra", i * notificationsPerDay + 2);
        }
        
    }


    #endregion

    #region review
    private void AskForReview(string title, string message, string appId)
    {
        EtceteraAndroid.askForReview(5, 1, 72, title, message, false);
    }

    void askForReviewWillOpenMarket()
    {
        // Opening the market counts as leaving a review: the flag is set and "!" is passed, so the
        // handler below records it.
        isLeaveReviewDialog = true;
        alertReviewDlgButtonClicked("!");
    }

    void alertReviewDlgButtonClicked(string text)
    {
        // Acts only while a review prompt is pending and the button text contains "!", then clears
        // the flag so the review is recorded once per prompt.
        if (isLeaveReviewDialog && text.Contains("!"))
        {
            ViewModel.RootCommon.ModelAchievement.LeaveReviewAboutGame();
            isLeaveReviewDialog = false;
        }
    }

    void OnDisable()
    {
        // remove all the event handlers

        EtceteraAndroidManager.alertButtonClickedEvent -= alertReviewDlgButtonClicked;
        EtceteraAndroidManager.askForReviewWillOpenMarketEvent -= askForReviewWillOpenMarket;
    }
    #endregion
}

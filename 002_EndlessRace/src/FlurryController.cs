/*
 * Starts an analytics session once per app run and turns game events into named log entries. Awake
 * reads the current scene from the loaded level name. The session starts only in the loading
 * scene, and a static flag keeps it started across later scenes. Start subscribes to the garage or
 * game view model's events, depending on the scene, and each handler builds a text label and sends
 * it through LogEvent.
 */
using EndlessRace.Common;
using EndlessRace.Contexts;
using System;
using UnityEngine;

public class FlurryController : MonoBehaviour
{
	private enum Scenes
	{
        LoadingScene,
        GarageScene,
        GameScene,
        EndGameScene,
        EmptyScene
	}
	
	/// <summary>
	/// This flag is static, so it survives scene loads. Later scenes skip starting a session but
	/// still subscribe because it stays true.
	/// </summary>
	static bool IsFlurryStarted = false;
	public string FlurryApiKey = "YOUR_FLURRY_API_KEY";
	public string FlurryApiKeyAndroid = "YOUR_FLURRY_ANDROID_API_KEY";
	
	private Scenes scene;
	
	private bool IsShareStatistics;
	
    public ViewModelCommon ViewModel;
    public QuestManager questManager;

    void Reset()
    {
        ViewModel = FindObjectOfType(typeof(ViewModelCommon)) as ViewModelCommon;
        questManager = FindObjectOfType(typeof(QuestManager)) as QuestManager;
    }
	
	void Awake()
	{
		// Enum.Parse throws if the level name is not exactly one of the Scenes names.
		scene = (Scenes)Enum.Parse(typeof(Scenes), Application.loadedLevelName);
		
		IsShareStatistics = true;
		
		// Start FlurrySession on Loading
		if ((scene == Scenes.LoadingScene) && !IsFlurryStarted && IsShareStatistics)
		{
			FlurryAndroid.onStartSession(FlurryApiKeyAndroid, false, false); //Android version
			IsFlurryStarted = true;
		}

        if (ViewModel == null)
        {
            ViewModel = FindObjectOfType(typeof(ViewModelCommon)) as ViewModelCommon;
        }
	}
	
	void Start()
	{
		// Nothing is subscribed unless a session was started earlier in this run.
		if (IsFlurryStarted) // sent events to statistics
		{
			switch (scene)
			{
			case Scenes.GarageScene:
				// In the garage scene ViewModel must be a ViewModelGarage. Otherwise the cast
				// yields null and the next line throws.
				ViewModelGarage garageViewModel = ViewModel as ViewModelGarage;
				
				garageViewModel.RootGarage.PlayerCarUI.OnBuyCar += OnCarBought;
				garageViewModel.RootGarage.QuestsUI.OnRaceQuest += OnRaceQuest;
				garageViewModel.RootGarage.CompetitionUI.OnRaceCompetition += OnRaceCompetition;
				garageViewModel.RootGarage.FreeRunUI.OnRaceFreeRun += OnRaceFreeRun;
				garageViewModel.RootGarage.UpgradeUI.onInstallUpgrade += OnUpgradePurchased;
				garageViewModel.RootGarage.ModelSettings.OnItemPurchased += OnItemPurchasedFromStore;
				garageViewModel.RootGarage.ModelSettings.OnButtonClickLogged += OnButtonClicked;
				
				break;
				
			case Scenes.GameScene:
				ViewModelGame gameViewModel = ViewModel as ViewModelGame;
				
				gameViewModel.RootGame.ModelSettings.OnMoneyAdded += OnMoneyEarned;
				gameViewModel.RootGame.ModelSettings.OnButtonClickLogged +=  OnButtonClicked;
				
                // This event is static and outlives the scene, which is why OnDestroy removes this
                // handler.
                CompetitionBase.onCompetitionEnd += OnCompetitionEnd;

                // questManager is optional in the game scene, and quest logging is simply skipped
                // when none is found.
                if (questManager == null)
                {
                    questManager = FindObjectOfType(typeof(QuestManager)) as QuestManager;
                }

                if (questManager != null)
                {
				    questManager.OnQuestAccomplishedEvent += OnQuestAccomplishedEvent;
                }

				break;
			}
		}
	}
	
	void OnDestroy()
	{
		switch (scene)
		{
		case Scenes.GarageScene:
			break;
			
		case Scenes.GameScene:				
            // Only the static competition event is removed here, because the other subscriptions
            // are on objects that belong to the scene.
            CompetitionBase.onCompetitionEnd -= OnCompetitionEnd;

			break;		
		}
	}
	
	void OnCarBought(string carName)
	{
		LogEvent(carName + " bought car");
	}	
	
	void OnRaceQuest(int id, string carName)
	{
		LogEvent(carName + " goes to quest " + id);
	}
	
	void OnRaceCompetition(int id, string carName)
	{
		LogEvent(carName + " goes to competition " + id);
	}
	
	void OnRaceFreeRun(string carName, string dayNight)
	{
		LogEvent(carName + " goes to freeride " + dayNight);
	}
	
	void OnUpgradePurchased(string car, string type, int level)
	{
		LogEvent(car + " upgrade " + type + " to lvl " + level);
	}
	
	void OnQuestPassed(string name)
	{
		LogEvent(name + " quest");
	}
	
	void OnItemPurchasedFromStore(string item)
	{
		LogEvent(item + " inapp purchased");
	}
	
	void OnButtonClicked(string button)
	{
		LogEvent("button clicked: " + button);
	}

    void OnMoneyEarned(int money, bool isAchievement)
    {
        // Rounds the amount up to the nearest step in the chain, so 1200 is logged as 1500 and
        // zero or negative amounts as 500. Anything above 200000 is logged as the value in the
        // last branch.
        int coins = 0;
		if (money <= 500) coins = 500;
		else if (money <= 1000) coins = 1000;
		else if (money <= 1500) coins = 1500;
		else if (money <= 2000) coins = 2000;
        else if (money <= 2500) coins = 2500;
        else if (money <= 3000) coins = 3000;
        else if (money <= 4000) coins = 4000;
        else if (money <= 5000) coins = 5000;
        else if (money <= 8000) coins = 8000;
        else if (money <= 10000) coins = 10000;
        else if (money <= 15000) coins = 15000;
        else if (money <= 20000) coins = 20000;
        else if (money <= 30000) coins = 30000;
        else if (money <= 40000) coins = 40000;
		else if (money <= 50000) coins = 50000;
		else if (money <= 60000) coins = 60000;
		else if (money <= 70000) coins = 70000;
		else if (money <= 80000) coins = 80000;
		else if (money <= 90000) coins = 90000;
        else if (money <= 100000) coins = 100000;
        else if (money <= 200000) coins = 200000;
        else coins = 10005000;

		LogEvent("money earned: " + coins + (isAchievement ? " for achievement" : string.Empty));
    }

    void OnCompetitionEnd(CompetitionBase competition, bool success, int rewardIndex)
    {
		int id = competition.index;
        // The event is logged only for a won competition that ModelCompetition reports as a
        // first-time win, for example "Competition4" for index 4.
        if (success && ViewModel.RootCommon.ModelCompetition.IsFirstTime(id))
		{
			LogEvent("Competition" + id);
		}
    }

    void OnQuestAccomplishedEvent(QuestBase q)
    {
        // Both numbers are shown one-based, so quest manager level 0 and quest index 2 give
        // "Quest1_3".
        LogEvent("Quest" + (questManager.level + 1) + "_" + (q.index + 1));
    }
	
	/// <summary>
	/// Every event is also written to the Unity log as a warning, so it appears in device logs.
	/// </summary>
	void LogEvent(string eventName)
	{
		Debug.LogWarning("Flurry: LogEvent(" + eventName + ")");		
		FlurryAndroid.logEvent(eventName); //Android version
	}
}

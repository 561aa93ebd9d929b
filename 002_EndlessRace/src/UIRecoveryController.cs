using UnityEngine;

public class UIRecoveryController : IPauseSubscriber
{
    public ViewModelGame ViewModel;
	
	public UIOnClick RecoveryButton; // Recovery game on the spot

    public UIOnClick RecoveryFreeButton; // Recovery game on the spot ad

	public UIOnClick QuitButton; // Go dead (end the game)

	public UILabel RecoveryCounterLabel;

	public InAppControllerGame InAppController;
    public GameObject RecoveryPanel;
    public GameObject QuitButtonPanel;
    public GameObject RecoveryFreeButtonObject;

    bool IsRecovering = false;
    bool IsFreeRecoveryUsed = false;

    public UISlider CountdownSlider;
    public float startAnimTime;

    float AnimationSpeed = .275f;


	void Reset()
	{
	    InitViewModel();
        InitInAppController();
	}
	
	void InitInAppController(bool IsInitDebugNotification = false)
	{
	    if (InAppController == null)
        {
            InAppController = (InAppControllerGame)FindObjectOfType(typeof(InAppControllerGame));
        }
        if (IsInitDebugNotification)
	    {
	        Debug.Log("field InAppController instantieted");   
	    }
	}
	void InitViewModel(bool IsInitDebugNotification = false)
	{
        if (ViewModel == null)
        {
            ViewModel = (ViewModelGame)FindObjectOfType(typeof(ViewModelGame));
        }
        if (IsInitDebugNotification)
	    {
	        Debug.Log("ViewModel field" + this + " instantieted");   
	    }
	}

	void Start ()
	{
	    InitViewModel(true);
        InitInAppController(true);

        RecoveryFreeButton.onClick += OnRecoveryFreeButtonPress;

		RecoveryButton.onClick += OnRecoveryButtonPress;
		QuitButton.onClick += OnQuitButtonPressed;
		
		if (Player.IsActive())
			Player.death.onAttemptRevive += ResumeRecovery;
        
        Player.death.onAttemptRevive += ShowRecoveryPanel;

        HideRecoveryPanel();
	}


	public void OnRecoveryButtonPress()
	{
		IsRecovering = false;
		if (ViewModel.RootGame.ModelSettings.RecoveryCount > 0)
		{
			ViewModel.RootGame.ModelSettings.RecoveryCount--;
			
			HideRecoveryPanel();

			CountdownSlider.sliderValue = 0.99f;
			Player.death.Revive();
		}
		else
		{
			InAppController.PurchaseProduct(Singleton<Configs>.Current.products.Find(x => x.productId == Configs.InAppIds.Recovery.ToString()));
		}
	}

    void OnRecoveryFreeButtonPress()
    {
        IsFreeRecoveryUsed = true;
        IsRecovering = false;
		TapjoyController.Instance.ShowReviveVideo();
    }

    void OnReviveReceived()
    {
		RecoveryFreeButtonObject.SetActive(false);
        HideRecoveryPanel();

        CountdownSlider.sliderValue = 0.99f;
        Player.death.Revive();
    }

    void OnQuitButtonPressed()
    {
        IsRecovering = false;
        IsFreeRecoveryUsed = false;
        HideRecoveryPanel();

        Player.death.GoDead(true);
    }

	public void ResumeRecovery()
	{
		IsRecovering = true;
		
	}

    public override void OnPauseUpdate(float dt)
	{
		if (IsRecovering)
		{
			CountdownSlider.sliderValue -= AnimationSpeed * dt;
			if (CountdownSlider.sliderValue <= 0)
			{
				IsRecovering = false;
				OnQuitButtonPressed();
			}
		}
	}

    public void HideRecoveryPanel()
    {
        if (RecoveryPanel != null)
        {
#if !UNITY_WEBPLAYER && !UNITY_BLACKBERRY
        if (TapjoyController.Instance != null)
            TapjoyController.Instance.ReviveReceived -= OnReviveReceived;
#endif

            RecoveryPanel.SetActive(false);
            QuitButtonPanel.SetActive(false);
        } else
        {
            Debug.Log("===== Recovery panel: " + RecoveryPanel);
        }
    }

    public void ShowRecoveryPanel()
    {
#if !UNITY_WEBPLAYER && !UNITY_BLACKBERRY
        if (TapjoyController.Instance != null)
        {
            RecoveryFreeButtonObject.SetActive(TapjoyController.Instance.IsReviveVideoLoaded && !IsFreeRecoveryUsed);

            TapjoyController.Instance.ReviveReceived += OnReviveReceived;
        }
#endif
        RecoveryPanel.SetActive(true);
        QuitButtonPanel.SetActive(true);

        UpdateRecoveryCounterLabel();
    }

    void UpdateRecoveryCounterLabel()
    {
        RecoveryCounterLabel.text = ViewModel.RootGame.ModelSettings.RecoveryCount.ToString();
    }

    void OnDestroy()
    {
        InAppController = null;
    }
}

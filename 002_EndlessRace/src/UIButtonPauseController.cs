/*
 * Opens the pause menu when its button is clicked or the application is paused: pauses the game if
 * the player is alive and not already paused, makes the pause panels transparent so
 * UIAnimatePauseMenu can fade them in, and shows the menu buttons. OnHidePauseMenu destroys and
 * clears the screenshot texture.
 */
using UnityEngine;
using EndlessRace.Common;

public class UIButtonPauseController : MonoBehaviour
{
    public ViewModelCommon ViewModel;
    
	public UIAnimatePauseMenu AnimatePauseMenu;
	public UIAnimatePauseMenu AnimatePauseSettingsMenu;
	public ScreenshotMaster ScreenshootMaster;
	public UIPanel ScreenshotPanel;
	public float ScreenshotAlpha = 1f;
	public UITexture ScreenshotTexture;
	public bool IsClicked = false;

    void Awake()
    {
        if (ViewModel == null)
            ViewModel = FindObjectOfType(typeof(ViewModelCommon)) as ViewModelCommon;
    }
    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            OnClick();
        }
    }
    
    void OnClick()
	{
        if (Player.IsActive())
        {
            // Returning here skips the menu too; when Player is inactive no pause is requested,
            // but the menu still opens.
            if (Player.manager.paused || Player.death.type != Death.Type.Alive)
			{
				return;
			}
	
			Player.manager.Pause(true);
        }
     
        if (AnimatePauseMenu != null)
			AnimatePauseMenu.MakePanelsTransparent();
			
		if(AnimatePauseSettingsMenu)
			AnimatePauseSettingsMenu.MakePanelsTransparent();

        if (!ViewModel.RootCommon.PauseUI.IsMenuButtonsVisible)
        {
            ViewModel.RootCommon.PauseUI.ShowMenuButtons();
        }
		
		IsClicked = false;
	}
	
	void OnHidePauseMenu()
    {
        GameObject.Destroy(ScreenshotTexture.mainTexture);
        ScreenshotTexture.mainTexture = null;
        ScreenshotTexture.enabled = false;
    }
}

/*
 * On click, unpauses the game through Player.manager and hides the pause menu buttons, finding the
 * game view model in the scene if it was not assigned.
 */
using UnityEngine;

public class UIResumeGame : MonoBehaviour 
{
	public ViewModelGame ViewModel;

	void Start()
	{
		if(ViewModel == null)
			ViewModel = FindObjectOfType (typeof(ViewModelGame)) as ViewModelGame;
	}
	
	void OnClick()
	{
		Player.manager.Pause(false);
		ViewModel.RootGame.PauseUI.HideMenuButtons();
	}
}

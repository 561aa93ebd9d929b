/*
 * On click, shows the screenshot UI of the game view model. Reset fills the reference when the
 * component is added or reset in the editor, and Awake looks it up again at runtime if it is still
 * empty.
 */
using UnityEngine;

public class UIScreenshotButtonController : MonoBehaviour 
{
	public ViewModelGame ViewModel;

	void Reset()
	{
        ViewModel = FindObjectOfType(typeof(ViewModelGame)) as ViewModelGame;
    }

	void Awake()
	{
        if (ViewModel == null)
        {
            ViewModel = FindObjectOfType(typeof(ViewModelGame)) as ViewModelGame;
        }
	}

	void OnClick()
	{
		ViewModel.RootGame.ScreenshotUI.Show();
    }
}

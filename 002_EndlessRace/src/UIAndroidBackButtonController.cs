/*
 * Handles the Escape key, which is also the Android back key. A press clicks the first listed back
 * button whose BoxCollider is enabled. If there is none, the app quits or the pause button is
 * clicked, depending on QuitState.
 */
using UnityEngine;

public class UIAndroidBackButtonController : MonoBehaviour
{
	public GameObject[] BackButtons;
	public enum QuitStates
	{
		ApplicationQuit,
		PauseMenu
	};
	
	public QuitStates QuitState;
	
	//оно само подхватит паузу если состояние такое
	public GameObject PauseButton;
	
	void Update () {
		// Check if back button was pressed this frame
		if (Input.GetKeyDown(KeyCode.Escape)) {
			int i = 0;
			// List order sets priority, so the earliest entry with an enabled collider wins. Every
			// entry must be assigned, or GetComponent throws.
			for(i=0;i<BackButtons.Length;i++)
			{
				GameObject c = BackButtons[i];
				BoxCollider b = c.GetComponent<BoxCollider>();
				if(b != null && b.enabled == true)
				{
					c.SendMessage("OnClick");
					return;
				}
			}
			if(QuitState == QuitStates.ApplicationQuit && i >= BackButtons.Length)
			{
		    	Application.Quit();
			}
			else if(QuitState == QuitStates.PauseMenu && PauseButton != null)
			{
				PauseButton.SendMessage("OnClick");
			}
		}
	}
}

/*
 * Shows a full-screen background while an Android expansion (OBB) file is located and loaded, then
 * switches to nextScene. Awake already requests nextScene and stores FirstLaunch as 0. On Android,
 * OnGUI looks up the expansion path on every call. It warns once when no storage path exists, asks
 * for a fetch while the main OBB path is empty, and otherwise starts the Load coroutine. Load
 * polls for the path and loads the file through the WWW cache.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class PreloadingController : MonoBehaviour {
    public Texture2D background;
    public GUISkin mySkin;
	private string expPath;
	private bool IsDownloadStarted = false;
	private bool IsAlertDlg = false;
    public string nextScene = "LoadingScene";

    void Awake() {
        Debug.Log("Loading SCENE");		
        RunScene();
        PlayerPrefs.SetFloat("FirstLaunch", 0.0f);
    }

    private void RunScene() {
        Application.LoadLevel(nextScene);
    }

    void OnGUI() {
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), background);

        if (GooglePlayDownloader.RunningOnAndroid())
        {			
			expPath = GooglePlayDownloader.GetExpansionFilePath();
			
			// OnGUI can run several times per frame, so IsAlertDlg limits the storage warning to
			// one showing.
			if (expPath == null && !IsAlertDlg)
			{
				EtceteraAndroid.showAlert("Warning!", "External storage is not available! Isert SD card", "OK");
				IsAlertDlg = true;
			}
			else if (expPath != null) {
				Log("Try get MainPath");
				string mainPath = string.Empty; 				
				mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
				Debug.Log("Main Path after first Fetch: " + mainPath);
				// Null or empty means the main OBB is not present yet, so a fetch is requested
				// instead of a load.
				if (string.IsNullOrEmpty(mainPath)){					
					//update resources
					GooglePlayDownloader.FetchOBB();
				}
				else if (!IsDownloadStarted)
					StartCoroutine(Load());
			}
        }
    }

    IEnumerator Load() {
        //check resources
        string mainPath = string.Empty; 
        // Polls every 0.5 seconds. Only null keeps it waiting; an empty string leaves the loop.
        do {
            yield return new WaitForSeconds(0.5f);     
			mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);			
			Log("waiting mainPath " + mainPath);
        } while (mainPath == null);
    
		// IsDownloadStarted is only set here, after the wait, so only the first Load to reach this
		// check downloads.
		if (!IsDownloadStarted)
		{
			IsDownloadStarted = true; 
			string uri = "file://" + mainPath;
			Log("downloading " + uri);   	
	      	WWW www = WWW.LoadFromCacheOrDownload(uri, 0);
			
			yield return www;
			// On error the message is only logged and nextScene is not loaded from here.
			if (www.error != null)
			{
				Log("wwww error " + www.error);
			}
			else { 				
				Application.LoadLevel(nextScene);
			}
		}
    }

    void Log (string msg) {
        Debug.Log (msg);
    }
}

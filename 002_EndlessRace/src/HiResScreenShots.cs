/*
 * Captures the screen at the end of a frame and notifies listeners with the path where the image
 * is expected.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public static class HiResScreenShots
{
	public static event ScreenshotDelegate OnScreenshotEvent;
	
	public static string ScreenShotName()
	{
		// Names are timestamped to the second, so two captures within the same second get the same
		// name.
		return string.Format("screen_{0}.png", DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
	}
	
	/// <summary>
	/// This is an iterator and has to be started with StartCoroutine, because calling it directly
	/// runs nothing. Waiting for the end of the frame lets the frame finish rendering before
	/// capture.
	/// </summary>
	public static IEnumerator TakeScreenShot(string filename = "")
	{
	    // Save a screenshot
		yield return new WaitForEndOfFrame();
		
        if(string.IsNullOrEmpty(filename)) filename = ScreenShotName();
		Application.CaptureScreenshot(filename);
		string path = Application.persistentDataPath + "/" + filename;		
		
		if (OnScreenshotEvent != null)
		{
			OnScreenshotEvent(path);
		}
	}

}

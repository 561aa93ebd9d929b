/*
 * Opens the statistics screen. When all three screenshot references are set and no capture is
 * showing, it first captures a screenshot into ScreenshotTexture. It then registers
 * OnStatisticsHide so that closing the statistics view destroys the capture and hides the texture.
 */
using System;
using UnityEngine;
using EndlessRace.Contexts; 

public class UIStatisticButtonController : MonoBehaviour
{
	public ViewModelGarage ViewModel;
	public ScreenshotMaster ScreenshootMaster;
	public UIPanel ScreenshotPanel;
	public UITexture ScreenshotTexture;
	public bool IsClicked = false;
	public float ScreenshotAlpha = 1f;

	private void Reset()
	{
		InitViewModel();
	}

	private void InitViewModel()
	{
		if (ViewModel == null)
		{
			ViewModel = (FindObjectOfType(typeof(ViewModelGarage)) as ViewModelGarage);
		}
	}

	private void OnClick()
	{
		// A non-null mainTexture means an earlier capture is still shown, so no new one is taken
		// and only the log runs.
		if (!IsClicked && ScreenshotTexture != null && ScreenshotPanel != null && ScreenshootMaster != null && ScreenshotTexture.mainTexture == null)
		{
			IsClicked = true;
			
			ScreenshotTexture.enabled = true;
			ScreenshotTexture.mainTexture = ScreenshootMaster.Take();
			ScreenshotPanel.alpha = ScreenshotAlpha;
			
			ViewModel.RootGarage.StatisticsUI.OnStatisticsHide = new StatisticsViewContext.OnStatisticsHideDelegate(OnStatisticsHide);
		}
		else
		{
			Debug.Log("Set texture, containing texture panel and ScreenshootMaster!");
		}

		// The statistics view opens whether or not a capture was taken.
		if (!ViewModel.RootGarage.StatisticsUI.IsVisible)
		{
			ViewModel.RootGarage.StatisticsUI.Show();
		}
		// IsClicked returns to false before the method ends, so it never blocks a later click.
		IsClicked = false;
	}
	
	private void OnStatisticsHide()
	{
		// Destroying the texture frees the captured image; clearing the reference lets the next
		// click capture again.
		UnityEngine.Object.Destroy(ScreenshotTexture.mainTexture);
		
		if (ScreenshotTexture != null)
		{
			ScreenshotTexture.mainTexture = null;
			ScreenshotTexture.enabled = false;	
		}
	}

}

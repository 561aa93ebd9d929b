/*
 * Toggles the garage camera's touch handling by enabling or disabling two scene components that
 * are found once at construction. Each re-enable also advances a counter that can trigger a
 * full-screen ad.
 */
using System;
using EZData;
using UnityEngine;

namespace EndlessRace.Contexts
{
	public class TouchControllerContext : Context
	{
		private int adsCounter;
		private GarageCameraController garageCamController;
		private CameraToPosition camToPos;

		public TouchControllerContext()
		{
			this.garageCamController = (UnityEngine.Object.FindObjectOfType(typeof(GarageCameraController)) as GarageCameraController);
			this.camToPos = (UnityEngine.Object.FindObjectOfType(typeof(CameraToPosition)) as CameraToPosition);
		}

		public void DisableTouches()
		{
			this.garageCamController.enabled = false;
			this.camToPos.enabled = false;
		}

		public void EnableTouches()
		{
			this.garageCamController.enabled = true;
			this.camToPos.enabled = true;
			// The counter cycles 1, 2, 3, 0, and the ad shows when it reads 3. That is the third
			// enable, then the seventh, the eleventh and so on.
			this.adsCounter++;
			if (this.adsCounter >= 4)
			{
				this.adsCounter = 0;
			}
			if (ChartboostController.Instance != null && this.adsCounter == 3)
			{
				ChartboostController.Instance.ShowFullScreenAD();
			}
		}
	}
}

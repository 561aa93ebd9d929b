/*
 * Activates the control object that matches the saved control scheme, deactivates the previous
 * one, and passes the new one to the car's MobileCarController. Start reads the sensitivity and
 * scheme from settings.
 */
using System;
using UnityEngine;

	[Serializable]
	public class ControlDesc {
		public PlayerSettingsModel.Controls type;
		public ControlDefault ctrl;
	}

	public class ControlController : MonoBehaviour {
		public ControlDesc[] controllers;
		public int sensivity = 5;

		ControlDefault curCtrl;
		MobileCarController mobileCtrl;

		void Start () {
			mobileCtrl = PlayerCar.current.GetComponent<MobileCarController>();
			sensivity = (int) ViewModelGame.Instance.RootGame.ModelSettings.SteeringSensitivity;
			
			Switch(ViewModelGame.Instance.RootGame.ModelSettings.ControlScheme);
		}

		public void Switch (PlayerSettingsModel.Controls type) {
			// Does nothing when the car has no MobileCarController.
			if (mobileCtrl == null) return;

			if (curCtrl != null) {
				curCtrl.gameObject.SetActive(false);
				curCtrl = null;
			}

			if (controllers != null) {
				for (int i = 0; i < controllers.Length; i ++) {
					// The first entry with a matching type wins. If none match, the car's control
					// is set to null.
					if (controllers[i].type == type) {
						curCtrl = controllers[i].ctrl;
						break;
					}
				}
			}

			if (curCtrl != null) {
				curCtrl.gameObject.SetActive(true);
			}

			mobileCtrl.control = curCtrl;
		}
	}

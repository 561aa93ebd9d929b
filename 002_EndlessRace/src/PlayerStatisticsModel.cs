/*
 * Singleton statistics model: Instance returns the cached component, or one found in the scene, or
 * one created on a new GameObject, and ViewModel forwards to ViewModelGarage.Instance.
 */
using UnityEngine;
using EndlessRace;
using SimpleSQL;

public class PlayerStatisticsModel : PlayerStatisticsBaseModel
{


		#region INVECTOR

		private ViewModelGarage ViewModel {
				get {
						return ViewModelGarage.Instance;
				}
		}

		#endregion

		#region SINGLETON IMPLEMENTATION

		private static PlayerStatisticsModel _instance = null;

		public static PlayerStatisticsModel Instance {

				get {

						if (_instance == null) {

								_instance = FindObjectOfType (typeof(PlayerStatisticsModel)) as PlayerStatisticsModel;
			
								if (_instance == null) {
				
										GameObject go = new GameObject ("_PlayerStatistics");
										_instance = go.AddComponent< PlayerStatisticsModel > ();
								}
						}

						return _instance;

				}
		}

		#endregion

}

/*
 * Table model for each car's decorative settings, which also holds the folders for paint and tint
 * materials and the CarInfo array that CarWheelsModel takes over in its Awake.
 */
using SimpleSQL;
using UnityEngine;

/// <summary>
/// Represents a model of the decorative car changes such as lighting, paint, tint, vinil.
/// </summary>
public class CarVisualUpgradeParamsModel : SqliteDataAccessModel {

	public string PathToPaintMaterials = "Materials/Paint";
	public string PathToTintMaterials = "Materials/Tint";

	/// <summary>
	/// Per-car scene data; CarWheelsModel uses the same array object rather than a copy of its own.
	/// </summary>
	public CarMetaInfo[] CarInfo;

	public CarVisualUpgradeParamsModel(){}

	private static CarVisualUpgradeParamsModel _instance;

	/// <summary>
	/// Finds the scene instance, or else creates one on a new GameObject that is kept across scene
	/// loads.
	/// </summary>
	public static CarVisualUpgradeParamsModel Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType (typeof(CarVisualUpgradeParamsModel)) as CarVisualUpgradeParamsModel;
				if (_instance == null) {
					GameObject go = new GameObject ("_CarVisualUpgradeParamsModel");
					DontDestroyOnLoad (go);
					_instance = go.AddComponent<CarVisualUpgradeParamsModel> ();
				}
			}	
			return _instance;
		}
	}

	void Awake () {
	}
		
	override public void InitTable(){
		dbManager.CreateTable<EndlessRace.Cars.CarVisualUpgradeParams> ();
	}
	
	override public void DropIndex(){
		string sql = "DROP INDEX IF EXISTS \"CarVisualUpgradeParams_CarId\"";
		dbManager.Execute (sql);
	}
}

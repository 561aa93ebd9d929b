/*
 * Installs wheel prefabs onto cars from the CarWheels table and keeps each car's installed set in
 * the database. On Awake it takes the shared CarInfo array, looks up each car's bought and
 * installed wheel row and swaps in the four wheel children. InstallWheels records a new choice and
 * then swaps the prefabs, while ChangeWheelsToActive reapplies the stored choice.
 * InstallWheelsPrefabs does the swapping, registers renderers for cubemap reflections and
 * refreshes the cubemap through the common view model.
 */
using System;
using UnityEngine;
using SimpleSQL;
using EndlessRace.Cars;
using EndlessRace.Contexts;

/// <summary>
/// Represents a model of the car wheels.
/// </summary>
public class CarWheelsModel : SqliteDataAccessModel {

	/// <summary>
	/// PathToWheelsFolder is the first segment of each prefab path, and ChildWheelGOName is the
	/// child name passed to ReplaceChildGameObject for every wheel slot.
	/// </summary>
	public string PathToWheelsFolder = "Wheels";
	public string ChildWheelGOName = "wheel";

	public CarMetaInfo[] CarInfo;

	public EndlessRace.Common.ViewModelCommon ViewModel;

	public CarWheelsModel(){}

	private static CarWheelsModel _instance;

	public static CarWheelsModel Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType (typeof(CarWheelsModel)) as CarWheelsModel;
				if (_instance == null) {
					GameObject go = new GameObject ("_CarWheelsModel");
					DontDestroyOnLoad (go);
					_instance = go.AddComponent<CarWheelsModel> ();
				}
			}
			return _instance;
		}
	}

	void Awake () {
		// Shares the array held by CarVisualUpgradeParamsModel, so both models see the same car
		// entries.
		CarInfo = CarVisualUpgradeParamsModel.Instance.CarInfo;
		if (ViewModel == null)
		{
			ViewModel = FindObjectOfType (typeof(EndlessRace.Common.ViewModelCommon)) as EndlessRace.Common.ViewModelCommon;
		}
		foreach (CarMetaInfo oneCarInfo in CarInfo) {
			// Selects the car's wheel row that is both bought and installed; when none is found a
			// warning is logged and that car keeps its current wheels.
			EndlessRace.Cars.CarWheels carWheel = QueryFirstRecordByColumnValue<EndlessRace.Cars.CarWheels> ("IsBought = 1 AND IsInstalled = 1 AND CarId = " + oneCarInfo.CarId);
			
			if (carWheel!=null){
				InstallWheelsPrefabs (oneCarInfo.CarName, oneCarInfo, carWheel.WheelFL, carWheel.WheelFR, carWheel.WheelBL, carWheel.WheelBR);			
				BindToWheelsScript(oneCarInfo.CarWheelFL);
				BindToWheelsScript(oneCarInfo.CarWheelFR);
				BindToWheelsScript(oneCarInfo.CarWheelBR);
				BindToWheelsScript(oneCarInfo.CarWheelBL);
			}
			else
			{
				Debug.LogWarning( string.Format("Wheels for {0} not found", oneCarInfo.CarName));
			}
		}
	}
	
	/// <summary>
	/// Sets the Wheel component on the slot object to one of the slot's children; the assignment
	/// runs once per child, so the last child in transform order is the one kept, and a slot with
	/// no children is left as it was.
	/// </summary>
	private void BindToWheelsScript(GameObject parentWheelObj){
		foreach ( Transform t in parentWheelObj.transform) {
			Wheel ws =  parentWheelObj.GetComponent<Wheel> ();
			if (ws!=null){
				ws.model = t.gameObject;
			}
		}	
	}

	override public void InitTable(){
		dbManager.CreateTable<EndlessRace.Cars.CarWheels> ();
	}
	
	override public void DropIndex(){
		string sql = "DROP INDEX IF EXISTS \"CarWheels_Id\"";
		dbManager.Execute (sql);
		sql = "DROP INDEX IF EXISTS \"CarWheels_CarId\"";
		dbManager.Execute (sql);
	}

	
	public void ChangeWheelsToActive(EndlessRace.Cars.PlayerCar car){
		// Rebuilds the installed row as a WheelsTableItem so ChangeWheels can be reused; nothing
		// happens if the car has no bought and installed row.
		EndlessRace.Cars.CarWheels carWheel = QueryFirstRecordByColumnValue<EndlessRace.Cars.CarWheels> ("IsBought = 1 AND IsInstalled = 1 AND CarId = " + car.Id);
		if (carWheel != null) {
			EndlessRace.Contexts.WheelsTableItem item = new EndlessRace.Contexts.WheelsTableItem(){
				Id = carWheel.Id,
				WheelBL = carWheel.WheelBL,
				WheelBR = carWheel.WheelBR,
				WheelFL = carWheel.WheelFL,
				WheelFR = carWheel.WheelFR
			};
			ChangeWheels(car, item);
		}
	}

	public void InstallWheels(EndlessRace.Cars.PlayerCar car, EndlessRace.Contexts.WheelsTableItem item){
		// The order matters: all of the car's installed rows are cleared first and only then is
		// the chosen Id set, leaving one installed row for the car.
		UninstallAllWheels (car);
		UpdateRecord( "CarId = " + car.Id + " AND Id = " + item.Id, "IsInstalled", true);
		ChangeWheels (car, item);
	}
	
	public void ChangeWheels(EndlessRace.Cars.PlayerCar car, EndlessRace.Contexts.WheelsTableItem item){
		foreach (CarMetaInfo oneCarInfo in CarInfo) {
			// Case-insensitive substring match, so every CarInfo entry whose name contains
			// car.Name gets the wheels; e.g. car.Name "gt" matches both "GT500" and "MegaGT".
			if (oneCarInfo.CarName.IndexOf(car.Name, StringComparison.InvariantCultureIgnoreCase) >= 0){
				InstallWheelsPrefabs (car.Name, oneCarInfo, item.WheelFL, item.WheelFR, item.WheelBL, item.WheelBR);
			}
		}
	}
	
	public void InstallWheelsPrefabs(
		string carName,
		CarMetaInfo metaInfo,
		string wheelFlPrefabName,
		string wheelFrPrefabName,
		string wheelBlPrefabName,
		string wheelBrPrefabName) {

		// The prefab path is folder / lower-cased car name / prefab name; e.g. car "Coupe" with
		// prefab "rim2" gives "Wheels/coupe/rim2" with the default folder.
		ReplaceChildGameObject( PathToWheelsFolder + "/" + carName.ToLower() + "/" + wheelFlPrefabName, ChildWheelGOName, metaInfo.CarWheelFL);
		ReplaceChildGameObject( PathToWheelsFolder + "/" + carName.ToLower() + "/" + wheelFrPrefabName, ChildWheelGOName, metaInfo.CarWheelFR);
		ReplaceChildGameObject( PathToWheelsFolder + "/" + carName.ToLower() + "/" + wheelBlPrefabName, ChildWheelGOName, metaInfo.CarWheelBL);
		ReplaceChildGameObject( PathToWheelsFolder + "/" + carName.ToLower() + "/" + wheelBrPrefabName, ChildWheelGOName, metaInfo.CarWheelBR);

		// The new children are found inside each slot by prefab name so their renderers can be
		// registered below.
		GameObject objFl = FindChildGameObjectByName( metaInfo.CarWheelFL, wheelFlPrefabName);
		GameObject objFr = FindChildGameObjectByName( metaInfo.CarWheelFR, wheelFrPrefabName);
		GameObject objBr = FindChildGameObjectByName( metaInfo.CarWheelBR, wheelBrPrefabName);
		GameObject objBl = FindChildGameObjectByName( metaInfo.CarWheelBL, wheelBlPrefabName);

		Shader newShader = Shader.Find("Reflective/Diffuse");

		if (FindObjectOfType(typeof(ViewModelGarage))!=null && !PerformanceController.Instance.CurrentPerfSetting.IsSimpleCarShader){
			newShader = Shader.Find("Reflective/Bumped Diffuse");
		}

		// Only the front-left prefab name is checked: if it contains "gold" (case-sensitive), none
		// of the four renderers is added to the cubemap.
		if (PlayerCar.metaInfo != null && !wheelFlPrefabName.Contains("gold")) {
			PlayerCar.metaInfo.AddMeshRendererToCubemap (objFl.renderer);
			PlayerCar.metaInfo.AddMeshRendererToCubemap (objFr.renderer);
			PlayerCar.metaInfo.AddMeshRendererToCubemap (objBr.renderer);
			PlayerCar.metaInfo.AddMeshRendererToCubemap (objBl.renderer);
		}

		ViewModel.RootCommon.ModelCarPaint.UpdateCubemap(metaInfo);
	}
	
	public void BuyGoldWheels(){
		// Marks the rows with Id 31 through 48 inclusive, 18 rows, as bought; none of them is
		// installed here.
		for (int i = 31; i <= 48; i++) {
			UpdateRecord( "Id = " + i, "IsBought", true);
		}
	}
	
	public void UninstallAllWheels(EndlessRace.Cars.PlayerCar selectedCar){
		// Clears IsInstalled on every installed row of the car, not only on one.
		UpdateRecord( "CarId = " + selectedCar.Id + " AND IsInstalled = 1", "IsInstalled", false);	
	}
}

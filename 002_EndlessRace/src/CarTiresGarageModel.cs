/*
 * Garage-side tire model that, once started, copies the wear of the selected car's competition
 * tires into the garage tire UI.
 */
using System.Collections.Generic;
using EndlessRace.Cars;
using EndlessRace.Garage.GUI;
using UnityEngine;

/// <summary>
/// Represents a model of the car tires in the garage.
/// </summary>
public class CarTiresGarageModel : CarTiresBaseModel {

	public CarTiresGarageModel(){}
	
	private static CarTiresGarageModel _instance;
	
	/// <summary>
	/// Lazy singleton that reuses any instance already in the scene or else creates a host
	/// GameObject; unlike the visual and wheel models, the created object is not marked
	/// DontDestroyOnLoad.
	/// </summary>
	public static CarTiresGarageModel Instance{
		get{
			if (_instance == null){
				_instance = FindObjectOfType (typeof (CarTiresGarageModel)) as CarTiresGarageModel;
				if (_instance == null){
					GameObject go = new GameObject ("_CarTiresGarageModel");
					_instance = go.AddComponent<CarTiresGarageModel>();
				}
			}
			
			return _instance;
		}
	}

	protected override void Start(){
		// The base start-up runs before the wear is read.
		base.Start();
		UpdateCarTiresUIWear();
	}
	
	public void UpdateCarTiresUIWear(){
		RootGarage root = ViewModelGarage.Instance.RootGarage;
		List<EndlessRace.Cars.CarTires> tires = this.QueryTires (root.ModelSettings.SelectedCarId,
		                                                            CarDynamics.Tires.competition_front,
		                                                            CarDynamics.Tires.competition_rear);
		// Only the first returned row's wear is shown; with no rows the UI value is left
		// unchanged.
		if(tires != null && tires.Count > 0){
			root.CarTiresUI.Wear = tires[0].Wear;
		}
	}
}

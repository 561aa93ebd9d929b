/*
 * Connects the PlayerCar table to the garage's car selection menu. PlayerCarBaseModel creates the
 * table and looks up the selected car by the id stored in player settings. PlayerCarModel is a
 * scene singleton. After base Start it finds ViewModelGarage, loads every car into the garage view
 * context, fills the selection table and selects the saved car. Each load clears the table and
 * rebuilds it, with stub items at both ends. Each real item records whether the player can afford
 * to buy that car or its next upgrade stage.
 */
using System.Collections.Generic;
using EndlessRace.Cars;
using EndlessRace.Contexts;
using UnityEngine;

public class PlayerCarBaseModel : SqliteDataAccessModel
{
	protected EndlessRace.Cars.PlayerCar InitialSelectedCar;
	
	public override void InitTable() 
    {
		dbManager.CreateTable<EndlessRace.Cars.PlayerCar>();
	}

	public override void DropIndex() 
    {
		string query = "DROP INDEX IF EXISTS \"PlayerCar_Id\"";
		dbManager.Execute(query);
	}

	public EndlessRace.Cars.PlayerCar QuerySelectedCar() 
    {
		// Matches the Id column against the selected id passed as text.
		return QueryFirstRecordByColumnValue<EndlessRace.Cars.PlayerCar>("Id", PlayerSettingsModel.Instance.SelectedCarId.ToString());
	}
}

public class PlayerCarModel : PlayerCarBaseModel {
	private PlayerCarViewContext PlayerCarUI;
	public ViewModelGarage ViewModel;

	#region Singleton instance
	private static PlayerCarModel _instance;

	public static PlayerCarModel Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(PlayerCarModel)) as PlayerCarModel;
				if (_instance == null) {
					GameObject singleton = new GameObject("_PlayerCarModel");
					_instance = singleton.AddComponent<PlayerCarModel>();
				}
			}
			return _instance;
		}
	}
	#endregion

	public CarMetaInfo[] CarsInfo;

	protected override void Start() {
		base.Start();
		// A ViewModelGarage must exist in the scene, because the next lines use it without a null
		// check.
		if (ViewModel == null) { ViewModel = FindObjectOfType(typeof(ViewModelGarage)) as ViewModelGarage; }
		CarsInfo = ViewModel.RootGarage.ModelCarVisualUpgradeParams.CarInfo;

		PlayerCarUI = ViewModel.RootGarage.PlayerCarUI;
		PlayerCarUI.Cars = QueryAll<EndlessRace.Cars.PlayerCar>();
		PlayerCarUI.IsVisible = false;
		ActivateCoverOrCar();

		LoadCarsInSelectCarMenu(PlayerCarUI.Cars);
		// Item 0 is a stub, so index SelectedCarId lands on that car when QueryAll returns cars in
		// Id order starting at 1.
		PlayerCarUI.CarsTable.SelectItem(ViewModel.RootGarage.ModelSettings.SelectedCarId);
		PlayerCarUI.OnSelectTableItem();
		PlayerCarUI.SelectNextCar(ViewModel.RootGarage.ModelSettings.SelectedCarId-1);
	}

	/// <summary>
	/// For each loaded car it walks every CarsInfo entry, hiding any cover, showing the root and
	/// refreshing the cubemap. The same work repeats once per car, and an empty car list changes
	/// nothing.
	/// </summary>
	public void ActivateCoverOrCar(){
		foreach (var car in PlayerCarUI.Cars) {
			foreach (var carInfo in CarsInfo) {
				if (carInfo.Cover != null) {
					carInfo.Cover.SetActive(false);
				}
				carInfo.Root.SetActive(true);
				ViewModel.RootGarage.ModelCarPaint.UpdateCubemap(carInfo);
			}
		}
	}

	public void ReloadCarsInSelectMenu() {
		LoadCarsInSelectCarMenu(QueryAll<EndlessRace.Cars.PlayerCar>());
	}

	private void LoadCarsInSelectCarMenu(List<EndlessRace.Cars.PlayerCar> cars) {
		PlayerCarViewContext carViewContext = ViewModel.RootGarage.PlayerCarUI;
		carViewContext.CarsTable.Clear();
		// Stub items pad both ends of the table around the real cars.
		carViewContext.CarsTable.Add(new CarItem {IsStub = true});
		foreach (var car in cars) {
			CarBuyedStages carBuyedStages = ViewModel.RootGarage.ModelCarBuyedStages.QueryStages(car);
			// Prices are for the next stage of each part, one past the bought stage. A default
			// result means there is no such stage.
			StagePrice enginePrice = ViewModel.RootGarage.ModelStagePrice.QueryStagePrice(car, carBuyedStages.Engine+1);
			StagePrice transmissionPrice = ViewModel.RootGarage.ModelStagePrice.QueryStagePrice(car, carBuyedStages.Transmission+1);
			StagePrice bodyPrice = ViewModel.RootGarage.ModelStagePrice.QueryStagePrice(car, carBuyedStages.Body+1);
			StagePrice suspensionPrice = ViewModel.RootGarage.ModelStagePrice.QueryStagePrice(car, carBuyedStages.Suspension+1);

			// Set for a bought car that has some part below its cap (20, 10, 5, 10) whose next
			// stage costs strictly less than current money. Also set for an unbought car priced
			// strictly below money: with 1000 money, a car priced 1000 is not flagged.
			bool isUpgradeAvailable =
				(car.IsBought && enginePrice != default(StagePrice) && carBuyedStages.Engine < 20 && enginePrice.Engine < ViewModel.RootGarage.ModelSettings.Money) ||
				(car.IsBought && transmissionPrice != default(StagePrice) && carBuyedStages.Transmission < 10 && transmissionPrice.Transmission < ViewModel.RootGarage.ModelSettings.Money) ||
				(car.IsBought && bodyPrice != default(StagePrice) && carBuyedStages.Body < 5 && bodyPrice.Body < ViewModel.RootGarage.ModelSettings.Money) ||
				(car.IsBought && suspensionPrice != default(StagePrice) && carBuyedStages.Suspension < 10 && suspensionPrice.Suspension < ViewModel.RootGarage.ModelSettings.Money) ||
				(!car.IsBought && car.Price < ViewModel.RootGarage.ModelSettings.Money);

			// The sprite name joins the id and the lowercased name: Id 6 with Name "Rod" gives
			// button_car_6_rod.
			carViewContext.CarsTable.Add(new CarItem {
				Id = car.Id,
				Name = car.Name,
				Type = car.Type,
				IsSelected = ViewModel.RootGarage.ModelSettings.SelectedCarId == car.Id ? true : false,
				IsUpgradeAvailable = isUpgradeAvailable,
				IsBought = car.IsBought,
				Sprite = "button_car_"+car.Id+"_"+car.Name.ToLower()
			});
		}
		carViewContext.CarsTable.Add(new CarItem {IsStub = true});
	}
}

/*
 * Reads and writes per-car tire rows of the CarTires table through the inherited dbManager.
 * QueryTires fetches a car's rows for a pair of tire types, and DecreaseTires uses it to lower the
 * wear of the competition pair, handing each row to SaveTires to be updated in place. InitTable
 * and DropIndex supply the table schema and the index names to drop.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleSQL;

/// <summary>
/// Представляет собой класс модели шин автомобиля.
/// </summary>
public class CarTiresBaseModel : SqliteDataAccessModel
{
	public CarTiresBaseModel ()
	{
	}
	
	override public void InitTable(){
		dbManager.CreateTable<EndlessRace.Cars.CarTires> ();
	}
	
	override public void DropIndex(){
		string sql = "DROP INDEX IF EXISTS \"CarTires_CarId\"";
		dbManager.Execute (sql);
		sql = "DROP INDEX IF EXISTS \"CarTires_TiresTypeId\"";
		dbManager.Execute (sql);
	}
	
	public List<EndlessRace.Cars.CarTires> QueryTires (EndlessRace.Cars.PlayerCar car, CarDynamics.Tires tiresFront, CarDynamics.Tires tiresReare)
	{
		return this.QueryTires(car.Id,tiresFront, tiresReare);
	}
	
	public List<EndlessRace.Cars.CarTires> QueryTires (int carId, CarDynamics.Tires tiresFront, CarDynamics.Tires tiresReare)
	{
		// The two enum values are cast to their integer ids, so a row matches when its TiresTypeId
		// equals either one.
		string sql = "SELECT * FROM " + TableName + " WHERE CarId = ? AND (TiresTypeId = ? OR TiresTypeId = ?)";
		return dbManager.Query<EndlessRace.Cars.CarTires> (sql, carId, (int) tiresFront, (int) tiresReare);
	}
	
	public void DecreaseTires( EndlessRace.Cars.PlayerCar car){
		List<EndlessRace.Cars.CarTires> tires = QueryTires( car, CarDynamics.Tires.competition_front, CarDynamics.Tires.competition_rear);
		foreach( EndlessRace.Cars.CarTires item in tires){
			// Wear drops by one but never below 1: 3 becomes 2, 1 stays 1, and 0 or negative
			// values are left alone; every row is saved either way.
			if(item.Wear>1){
				item.Wear--;
			}
			SaveTires( item);
		}
	}
	
	public void SaveTires( EndlessRace.Cars.CarTires tires){
		dbManager.UpdateTable( tires);
	}
}

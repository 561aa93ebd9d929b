/*
 * Reads stage upgrade prices from the StagePrice table, either as one row for a car and stage or
 * as the prices summed over a range of stages. Instance finds the scene object or creates one, and
 * the summed query fills StagePriceSum through its aliased columns.
 */
using SimpleSQL;
using UnityEngine;
using EndlessRace.Cars;

/// <summary>
/// Represent a model for a stage price in-game dollars.
/// </summary>
public class StagePriceModel : SqliteDataAccessModel {
    public StagePriceModel ()
	{
	}
	
	private static StagePriceModel _instance;
	
	public static StagePriceModel Instance {
		get{
			if (_instance == null){
				_instance = FindObjectOfType (typeof (StagePriceModel)) as StagePriceModel;
				if (_instance == null){
					GameObject go = new GameObject ("_StagePriceModel");
					_instance = go.AddComponent<StagePriceModel>();
				}
			}
			
			return _instance;
		}
	}
	
	override public void InitTable(){
		dbManager.CreateTable<EndlessRace.Cars.StagePrice> ();
	}
	
	override public void DropIndex(){
		string sql = "DROP INDEX IF EXISTS \"StagePrice_CarId\"";
		dbManager.Execute (sql);
		sql = "DROP INDEX IF EXISTS \"StagePrice_StageId\"";
		dbManager.Execute (sql);
	}
	
	public EndlessRace.Cars.StagePrice QueryStagePrice (EndlessRace.Cars.PlayerCar car, int stageId){
		// Both ids are passed as strings for the two-column lookup.
		return QueryRecordByTwoColumnValues<EndlessRace.Cars.StagePrice> ("CarId",
		                                                                  car.Id.ToString(),
		                                                                 "StageId",
		                                                                  stageId.ToString());
	}
	
	public StagePriceSum QueryStagePriceSum (EndlessRace.Cars.PlayerCar car, int fromStageId, int toStageId){
		// BETWEEN is inclusive, so stages 2 to 4 add up rows 2, 3 and 4 for each price column; the
		// aliases match the StagePriceSum property names.
		string sql = "SELECT SUM(Engine) as Engine, " +
			"SUM(Suspension) as Suspension, " +
			"SUM(Transmission) as Transmission, " +
			"SUM(Body) as Body " +
			"FROM " + this.TableName +
				" WHERE CarId = ? " +
				"AND StageId BETWEEN ? AND ?";
		bool ok;
		var result = dbManager.QueryFirstRecord<StagePriceSum> (out ok
		                                                        , sql
		                                                        , car.Id
		                                                        , fromStageId
		                                                        , toStageId);
		// Returns null when the query reports no record, so callers have to check for it.
		return (ok ? result : null);
	}
}

/*
 * Gives access to SQLite rows of upgrade parameters, one per car and stage, through the
 * SqliteDataAccessModel base. InitTable creates the CarUpgradeParams table, DropIndex removes its
 * two column indexes, and QueryParameters fetches the row for a car and stage. The instance is
 * found or created on first access and is kept across scene loads.
 */
using UnityEngine;
using EndlessRace.Cars;

public class CarUpgradeParamsModel : SqliteDataAccessModel
{
    private static CarUpgradeParamsModel _instance;

    public static CarUpgradeParamsModel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(CarUpgradeParamsModel)) as CarUpgradeParamsModel;

                if (_instance == null)
                {
                    var go = new GameObject("_CarUpgradeParamsModel");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<CarUpgradeParamsModel>();
                }
            }

            return _instance;
        }
    }

    public override void InitTable()
    {
        dbManager.CreateTable<CarUpgradeParams>();
    }

    public override void DropIndex()
    {
        // These names match the CarId and StageId columns marked [Indexed]. IF EXISTS lets the
        // call run when an index is already gone.
        string sql = "DROP INDEX IF EXISTS \"CarUpgradeParams_CarId\"";
        dbManager.Execute(sql);
        sql = "DROP INDEX IF EXISTS \"CarUpgradeParams_StageId\"";
        dbManager.Execute(sql);
    }

    public CarUpgradeParams QueryParameters(EndlessRace.Cars.PlayerCar car, int stageId)
    {
        // Both lookup values are passed as strings made with ToString. The car argument must not
        // be null because its Id is read.
        return QueryRecordByTwoColumnValues<CarUpgradeParams>("CarId", car.Id.ToString(), "StageId", stageId.ToString());
    }
    
}

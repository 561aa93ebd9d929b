/*
 * Keeps, for each car, the bought stage of four upgrade types in a CarBuyedStages SQLite table. It
 * gives a lazily created singleton model to read that row and to update it. QueryStages looks the
 * row up by CarId. QueryUpdateBuyedStage rewrites one stage column for that car, so the row has to
 * exist already.
 */
using UnityEngine;
using SimpleSQL;
using EndlessRace.Cars;
using EndlessRace.Contexts;

namespace EndlessRace.Cars
{
    public class CarBuyedStages
    {
        [Indexed]
        [PrimaryKey]
        public int CarId { get; set; }
        [NotNull]
        public int Engine { get; set; }
        [NotNull]
        public int Suspension { get; set; }
        [NotNull]
        public int Transmission { get; set; }
        [NotNull]
        public int Body { get; set; }
    }
}

public class CarBuyedStagesModel : SqliteDataAccessModel
{
    private static CarBuyedStagesModel _instance;
    /// <summary>
    /// Reuses a component already in the scene if there is one, otherwise creates a new GameObject
    /// for it; unlike the exhaust model, this object is not kept across scene loads.
    /// </summary>
    public static CarBuyedStagesModel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(CarBuyedStagesModel)) as CarBuyedStagesModel;
                if (_instance == null)
                {
                    GameObject go = new GameObject("_CarBuyedStagesModel");
                    _instance = go.AddComponent<CarBuyedStagesModel>();
                }
            }
            return _instance;
        }
    }

    public override void InitTable()
    {
        dbManager.CreateTable<CarBuyedStages>();
    }

    public override void DropIndex()
    {
        // Index name follows the Table_Column pattern for the indexed CarId column.
        string query = "DROP INDEX IF EXISTS \"CarBuyedStages_CarId\"";
        dbManager.Execute(query);
    }

    public CarBuyedStages QueryStages(EndlessRace.Cars.PlayerCar car)
    {
        return QueryFirstRecordByColumnValue<CarBuyedStages>("CarId", car.Id.ToString());
    }

    /// <summary>
    /// Upgrades the buyed upgrade stage.
    /// </summary>
    /// <param name="car">Car.</param>
    /// <param name="upgradeType">Upgrade.</param>
    /// <param name="purchasedStage">Purchased stage.</param>
    public void QueryUpdateBuyedStage(EndlessRace.Cars.PlayerCar car, UpgradeContext.Types upgradeType, int purchasedStage)
    {
        // The column is chosen by the enum member's name, so those names must match Engine,
        // Suspension, Transmission or Body. Execute is called directly rather than through
        // UpdateRecord, so a car with no row changes nothing and raises nothing.
        string query = "UPDATE CarBuyedStages SET " + upgradeType.ToString() + " = ? WHERE CarId = ?";
        dbManager.Execute(query, purchasedStage, car.Id);
    }
}

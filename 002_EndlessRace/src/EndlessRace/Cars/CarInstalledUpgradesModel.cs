/*
 * Keeps, for each car, the upgrade stage currently installed for engine, suspension, transmission
 * and body in a CarInstalledUpgrades table. A lazily created singleton model reads and updates it.
 * Reads are by CarId, either from a PlayerCar or from a raw id. Updates rewrite a single stage
 * column named after the upgrade type.
 */
using UnityEngine;
using SimpleSQL;
using EndlessRace.Cars;
using EndlessRace.Contexts;

namespace EndlessRace.Cars
{
    public class CarInstalledUpgrades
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

public class CarInstalledUpgradesModel : SqliteDataAccessModel
{
    private static CarInstalledUpgradesModel _instance;
    /// <summary>
    /// Reuses a component already in the scene, otherwise creates one on a new GameObject that is
    /// not kept across scene loads.
    /// </summary>
    public static CarInstalledUpgradesModel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(CarInstalledUpgradesModel)) as CarInstalledUpgradesModel;
                if (_instance == null)
                {
                    GameObject go = new GameObject("_CarInstalledUpgradesModel");
                    _instance = go.AddComponent<CarInstalledUpgradesModel>();
                }
            }
            return _instance;
        }
    }

    public override void InitTable()
    {
        dbManager.CreateTable<CarInstalledUpgrades>();
    }

    public override void DropIndex()
    {
        string query = "DROP INDEX IF EXISTS \"CarInstalledUpgrades_CarId\"";
        dbManager.Execute(query);
    }

    public CarInstalledUpgrades QueryCurrentllyInstalledUpgrades(EndlessRace.Cars.PlayerCar car)
    {
        return QueryCurrentllyInstalledUpgrades(car.Id);
    }

    /// <summary>
    /// Returns null when the car has no row, because the helper checks the found flag.
    /// </summary>
    public CarInstalledUpgrades QueryCurrentllyInstalledUpgrades(int id)
    {
        return QueryFirstRecordByColumnValue<CarInstalledUpgrades>("CarId", id.ToString());
    }

    /// <summary>
    /// Updates the installed stage.
    /// </summary>
    /// <param name="car">Car.</param>
    /// <param name="upgradeType">Upgrade.</param>
    /// <param name="stageToInstall">Stage to install.</param>
    public void QueryUpdateInstalledStage(EndlessRace.Cars.PlayerCar car, UpgradeContext.Types upgradeType, int stageToInstall)
    {
        // The column name comes from the enum member name, so those names must match the stage
        // properties. Execute is called directly, so a missing row is not reported.
        string query = "UPDATE CarInstalledUpgrades SET " + upgradeType.ToString() + " = ? WHERE CarId = ?";
        dbManager.Execute(query, stageToInstall, car.Id);
    }
}

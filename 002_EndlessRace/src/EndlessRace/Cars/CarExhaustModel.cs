/*
 * Stores the exhaust options of each car in a CarExhaust table and swaps the exhaust model on the
 * car to match the row that is both bought and installed. Awake takes CarInfo from
 * CarVisualUpgradeParamsModel and applies each car's installed exhaust. InstallExhaust clears the
 * installed flag for the car, marks the chosen row and then swaps the prefab. Prefabs load from
 * PathToExhaustResFolder/<lowercased car name>/<prefab> and replace the child named
 * childExhaustName under CarParentBody. Stock checks and the acceleration bar value read the same
 * installed row.
 */
using System;
using UnityEngine;
using System.Text.RegularExpressions;
using SimpleSQL;
using EndlessRace;
using EndlessRace.Cars;
namespace EndlessRace.Cars
{
    public class CarExhaust
    {
        [PrimaryKey]
        [Indexed]
        public int Id { get; set; }
        [NotNull]
        [Indexed]
        public int CarId { get; set; }
        [NotNull]
        public string ExhaustPrefab { get; set; }
        [NotNull]
        public int Price { get; set; }
        [Default(false)]
        public bool IsBought { get; set; }
        [Default(false)]
        public bool IsInstalled { get; set; }
    }
}


public class CarExhaustModel : SqliteDataAccessModel
{
    private static CarExhaustModel _instance;
    public CarMetaInfo[] CarInfo;
    public string childExhaustName = "exhaust";

    public string PathToExhaustResFolder = "Exhaust";

    /// <summary>
    /// CarInfo is filled only here, and ChangeExhaust loops over it, so calls made before Awake
    /// find it unset.
    /// </summary>
    void Awake()
    {
        CarInfo = CarVisualUpgradeParamsModel.Instance.CarInfo;
        foreach (var info in CarInfo)
        {
            // CarId is concatenated into the raw where expression; the first matching row wins.
            CarExhaust carExhaust = QueryFirstRecordByColumnValue<CarExhaust>("IsBought = 1 AND IsInstalled = 1 AND CarId = " + info.CarId);
            if (carExhaust != null)
            {
                InstallExhaustPrefab(info.CarName, carExhaust.ExhaustPrefab, info);
            }
        }
    }

    public static CarExhaustModel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(CarExhaustModel)) as CarExhaustModel;
                if (_instance == null)
                {
                    GameObject go = new GameObject("_CarExhaustModel");
                    // DontDestroyOnLoad applies only when the object is created here, not when an
                    // instance is found in the scene.
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<CarExhaustModel>();
                }
            }
            return _instance;
        }
    }


    public override void InitTable()
    {
        dbManager.CreateTable<CarExhaust>();
    }

    public override void DropIndex()
    {
        string query = "DROP INDEX IF EXISTS \"CarExhaust_Id\"";
        dbManager.Execute(query);
        query = "DROP INDEX IF EXISTS \"CarExhaust_CarId\"";
        dbManager.Execute(query);
    }

    public void InstallExhaust(EndlessRace.Cars.PlayerCar car, int exhaustId, string exhaustPrefabName)
    {
        // UninstallAllExhaust goes through UpdateRecord, which throws ObjectDoesNotExistException
        // when nothing matches, so this expects the car to have an installed row already; clearing
        // first keeps at most one installed row per car.
        UninstallAllExhaust(car);
        UpdateRecord("Id = " + exhaustId, "IsInstalled", true);
        ChangeExhaust(car, exhaustPrefabName);
    }

    public void ChangeExhaustToActive(EndlessRace.Cars.PlayerCar car)
    {
        CarExhaust exhaust = QueryFirstRecordByColumnValue<CarExhaust>("IsBought = 1 AND IsInstalled = 1 AND CarId = " + car.Id);
        if (exhaust != null)
        {
            ChangeExhaust(car, exhaust.ExhaustPrefab);
        }
    }

    public void ChangeExhaust(EndlessRace.Cars.PlayerCar car, string exhaustPrefabName)
    {
        foreach (var info in CarInfo)
        {
            // This is a case-insensitive substring match, so every CarMetaInfo whose CarName
            // contains car.Name gets the prefab.
            if (info.CarName.IndexOf(car.Name, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                InstallExhaustPrefab(car.Name, exhaustPrefabName, info);
            }
        }
    }

    public void InstallExhaustPrefab(string selectedCarName, string exhaustPrefab, CarMetaInfo metaInfo)
    {
        // Example: car "Rally" with prefab "exhaust_2" loads "Exhaust/rally/exhaust_2".
        ReplaceChildGameObject(PathToExhaustResFolder + "/" + selectedCarName.ToLower() + "/" + exhaustPrefab, childExhaustName, metaInfo.CarParentBody);
    }

    /// <summary>
    /// Gets the exhaust acceleration for the upgrade progress bars.
    /// </summary>
    /// <returns>acceleration</returns>
    /// <param name="car">Car.</param>
    public float GetAccelerationForUpgradeProgressBars(EndlessRace.Cars.PlayerCar car)
    {
        CarExhaust exhaust = QueryFirstRecordByColumnValue<CarExhaust>("IsBought = 1 AND IsInstalled = 1 AND CarId = " + car.Id);
        if (exhaust != null)
        {
            // Takes the first run of digits in the prefab name, e.g. "exhaust_2" gives 2 and
            // "exhaust_0" gives 0, which reports no bonus; a name with no digits makes int.Parse
            // throw.
            var exhaustNumber = int.Parse(Regex.Match(exhaust.ExhaustPrefab, @"\d+").Value);
            if (exhaustNumber > 0)
            {
                CarUpgradeProgressBars progressBars = CarUpgradeProgressBarsModel.Instance.QueryCarUpgradeProgressBarForCar(car);
                // Any exhaust numbered above zero returns the same per-car Exhaust bar value,
                // whatever its number.
                return progressBars.Exhaust;
            }
        }
        return 0f;
    }

    public void UninstallAllExhaust(EndlessRace.Cars.PlayerCar selectedCar)
    {
        // Throws ObjectDoesNotExistException if the car has no installed row.
        UpdateRecord("CarId = " + selectedCar.Id + " AND IsInstalled = 1", "IsInstalled", false); ;
    }

    public bool IsStock(int carId)
    {
        // A car with no installed row counts as stock; otherwise the installed one is stock only
        // when its Price is 0, whether or not IsBought is set.
        var carExhaust = QueryRecordByTwoColumnValues<CarExhaust>("CarId", carId, "IsInstalled", true);
        return carExhaust == null ? true : carExhaust.Price == 0;
    }
}

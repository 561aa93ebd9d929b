/*
 * Stores the window tint options of each car in a CarTint table and applies the active tint as the
 * window material. On Start, after the base table setup, it searches the scene for CarMetaInfo
 * objects if none were assigned, then applies each car's active tint. Buying and activating work
 * as for paint: the row is marked bought, every row for the car is cleared, and the chosen row is
 * set active. Materials load from PathToTintMaterials/<car>/<car>_tint_<name>, and a missing
 * material leaves the windows unchanged.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SimpleSQL;
using EndlessRace.Cars;

namespace EndlessRace.Cars
{
    public class CarTint
    {
        [PrimaryKey]
        [Indexed]
        public int Id { get; set; }
        [NotNull]
        [Indexed]
        public int CarId { get; set; }
        public string Name { get; set; }
        public int Price { get; set; }
        public int R { get; set; }
        public int G { get; set; }
        public int B { get; set; }
        public bool IsBought { get; set; }
        public bool IsActive { get; set; }
    }
}

public class CarTintModel : SqliteDataAccessModel
{
    public CarMetaInfo[] CarInfo;
    private static CarTintModel _instance;
    public string PathToTintMaterials = "Materials/Tint";

    protected override void Start()
    {
        // Runs first so the drop, create and SQL-file steps finish before active tints are
        // queried.
        base.Start();
        // An empty array leads to a search for every CarMetaInfo in the scene.
        if (CarInfo.Length == 0)
        {
            CarInfo = FindObjectsOfType(typeof(CarMetaInfo)) as CarMetaInfo[];
        }

        foreach (var info in CarInfo)
        {
            ChangeMaterialToActive(info);
        }
    }

    public override void InitTable()
    {
        dbManager.CreateTable<CarTint>();
    }

    public override void DropIndex()
    {
        string query = "DROP INDEX IF EXISTS \"CarTint_CarId\"";
        dbManager.Execute(query);
    }

    public static CarTintModel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(CarTintModel)) as CarTintModel;
                if (_instance == null)
                {
                    GameObject go = new GameObject("_CarTint");
                    _instance = go.AddComponent<CarTintModel>();
                }
            }
            return _instance;
        }
    }

    public List<CarTint> QueryAllCarTints(int carId)
    {
        return QueryRecordsByColumnValue<CarTint>("CarId", carId);
    }

    public void BuyAndSetActive(int carId, string colorMaterialName)
    {
        UpdateBought(carId, colorMaterialName, true);
        UpdateActive(carId, colorMaterialName, true);
    }

    /// <summary>
    /// Sets the colors as enabled/disabled in result table
    /// </summary>
    public void UpdateActive(int carId, string colorName, bool isActive)
    {
        // Clears every row so at most one stays active; an unknown name makes the next update
        // throw after the clear has run.
        SetAllInactive(carId);
        UpdateRecord(" CarId = " + carId + " AND Name = '" + EscapeSqlString(colorName) + "'", "IsActive", isActive);
    }

    private void UpdateBought(int carId, string colorName, bool isBought)
    {
        UpdateRecord(" CarId = " + carId + " AND Name = '" + EscapeSqlString(colorName) + "'", "IsBought", isBought);
    }

    public void ChangeMaterialToActive(CarMetaInfo metaInfo)
    {
        var activeTint = QueryRecordByTwoColumnValues<CarTint>("CarId", metaInfo.CarId, "IsActive", true);
        if (activeTint != null)
        {
            // A car with no active tint keeps its current window material.
            SetTintMaterial(activeTint.Name, metaInfo);
        }
    }

    public void ChangeMaterialToActive(EndlessRace.Cars.PlayerCar car)
    {
        var activeTint = QueryRecordByTwoColumnValues<CarTint>("CarId", car.Id, "IsActive", true);
        if (activeTint != null)
        {
            ChangeMaterial(car.Name, activeTint.Name);
        }
    }

    public void ChangeMaterial(string selectedCarName, string colorMaterialName)
    {
        foreach (var info in CarInfo)
        {
            // Case-insensitive substring match: every car whose CarName contains the selected name
            // is tinted.
            if (info.CarName.IndexOf(selectedCarName, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                SetTintMaterial(colorMaterialName, info);
            }
        }
    }

    private void SetTintMaterial(string colorMaterialName, CarMetaInfo metaInfo)
    {
        if (metaInfo.CarWindows != null)
        {
            // Example: car "Rally" with tint "dark" loads "Materials/Tint/rally/rally_tint_dark".
            var tintMaterial = (Material)(Resources.Load(PathToTintMaterials + "/" + metaInfo.CarName.ToLower() + "/" + metaInfo.CarName.ToLower() + "_tint_" + colorMaterialName));
            if (tintMaterial != null && metaInfo.CarWindows != null)
            {
                metaInfo.CarWindows.renderer.sharedMaterial = tintMaterial;
            }
        }
    }

    public void SetAllInactive(int carId)
    {
        // The id is parameter-bound, and a car with no rows is not reported as an error.
        dbManager.Execute("UPDATE " + TableName + "  SET IsActive = 0 WHERE CarId = ?", carId);
    }
}

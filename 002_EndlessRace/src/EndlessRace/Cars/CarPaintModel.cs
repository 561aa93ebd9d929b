/*
 * Keeps the paint options of each car in a CarPaint table and applies the active one as the body
 * material. Buying marks a row bought and then makes it the only active row for that car.
 * ChangeMaterialToActive reads the active row, and SetBodyMaterial loads the material from
 * Resources. It picks "_simple" variants when the performance setting asks for the simple car
 * shader, repaints the hood piece and refreshes the reflection cubemap. CarInfo is not filled by
 * this class, so it must be assigned before ChangeMaterial runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SimpleSQL;
using EndlessRace;
using EndlessRace.Cars;
using System.Text.RegularExpressions;

namespace EndlessRace.Cars
{
    public class CarPaint
    {
        [Indexed]
        [PrimaryKey]
        public int Id { get; set; }

        [NotNull]
        [Indexed]
        public int CarId { get; set; }
        public string Name { get; set; }
        public int R { get; set; }
        public int G { get; set; }
        public int B { get; set; }
        public int Price { get; set; }
        public bool IsBought { get; set; }
        public bool IsActive { get; set; }
    }
}

public class CarPaintModel : SqliteDataAccessModel
{
    /// <summary>
    /// ChangeMaterial loops over this array; nothing in this class assigns it.
    /// </summary>
    public CarMetaInfo[] CarInfo;
    private static CarPaintModel _instance;

    public string PathToPaintMaterials = "Materials/Paint";

    public override void InitTable()
    {
        dbManager.CreateTable<CarPaint>();
    }

    public override void DropIndex()
    {
        string query = "DROP INDEX IF EXISTS \"CarPaint_CarId\"";
        dbManager.Execute(query);
    }

    public static CarPaintModel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(CarPaintModel)) as CarPaintModel;
                if (_instance == null)
                {
                    GameObject go = new GameObject("_CarPaint");
                    _instance = go.AddComponent<CarPaintModel>();
                }
            }
            return _instance;
        }
    }

    public void ChangeMaterialToActive(CarMetaInfo metaInfo)
    {
        // UpdateActive clears every row first, so at most one row is expected to match here.
        var activePaint = QueryRecordByTwoColumnValues<CarPaint>("CarId", metaInfo.CarId, "IsActive", true);
        if (activePaint != null)
        {
            SetBodyMaterial(activePaint.Name, metaInfo);
        }
        else
        {
            DebugExt.Log("Paint for " + metaInfo.CarId + " not found");
        }
    }

    /// <summary>
    /// Unlike the CarMetaInfo overload, a car with no active paint is skipped without a log.
    /// </summary>
    public void ChangeMaterialToActive(EndlessRace.Cars.PlayerCar car)
    {
        var activePaint = QueryRecordByTwoColumnValues<CarPaint>("CarId", car.Id, "IsActive", true);
        if (activePaint != null)
        {
            ChangeMaterial(car.Name, activePaint.Name);
        }
    }

    public void ChangeMaterial(string selectedCarName, string colorMaterialName)
    {
        foreach (var info in CarInfo)
        {
            // This is a case-insensitive substring match, so every car whose CarName contains the
            // selected name is repainted.
            if (info.CarName.IndexOf(selectedCarName, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                SetBodyMaterial(colorMaterialName, info);
            }
        }
    }

    public void BuyAndSetActive(int carId, string colorMaterialName)
    {
        // Both steps go through UpdateRecord, which throws ObjectDoesNotExistException if no row
        // has this CarId and Name.
        UpdateBought(carId, colorMaterialName, true);
        UpdateActive(carId, colorMaterialName, true);
    }

    /// <summary>
    /// Sets the colors as enabled/disabled in result table
    /// </summary>
    public void UpdateActive(int carId, string colorName, bool isActive)
	{
        // All rows are cleared before the named one is set, so passing isActive false leaves the
        // car with no active paint. If the name is unknown, the clear has already run when the
        // following update throws.
        SetAllInactive(carId);
        // Quotes in the name are doubled so the string literal stays closed, e.g. a'b becomes
        // a''b.
        UpdateRecord(" CarId = " + carId + " AND Name = '" + EscapeSqlString(colorName) + "'", "IsActive", isActive);
    }

    private void UpdateBought(int carId, string colorName, bool isBought)
    {
        UpdateRecord(" CarId = " + carId + " AND Name = '" + EscapeSqlString(colorName) + "'", "IsBought", isBought);
    }

    private void SetBodyMaterial(string colorMaterialName, CarMetaInfo metaInfo)
    {
        if (metaInfo.CarBody != null)
        {
            Material bodyMaterial = null;
            if (PerformanceController.Instance.CurrentPerfSetting.IsSimpleCarShader)
            {
                // Example: car "Rally" with color "red" loads
                // "Materials/Paint/rally/rally_body_red_simple".
                string materialName = PathToPaintMaterials + "/" + metaInfo.CarName.ToLower() + "/" + metaInfo.CarName.ToLower() + "_body_" + colorMaterialName + "_simple";
                bodyMaterial = (Material)(Resources.Load(materialName));

                // Only the simple path also swaps the shared "other" material on DnoSalonOther;
                // the full shader path leaves it as it is.
                string otherMaterialName = PathToPaintMaterials + "/" + metaInfo.CarName.ToLower() + "/" + metaInfo.CarName.ToLower() + "_other_simple";
                var otherMaterial = (Material)(Resources.Load(otherMaterialName));
                if (otherMaterial != null)
                {
                    metaInfo.DnoSalonOther.renderer.sharedMaterial = otherMaterial;
                }
                else
                {
                    DebugExt.LogWarning(metaInfo.CarName + "  " + otherMaterialName + "  material not found");
                }
            }
            else
            {
                bodyMaterial = (Material)(Resources.Load(PathToPaintMaterials + "/" + metaInfo.CarName.ToLower() + "/" + metaInfo.CarName.ToLower() + "_body_" + colorMaterialName));
            }
            if (bodyMaterial != null)
            {
                metaInfo.CarBody.renderer.sharedMaterial = bodyMaterial;
                if (metaInfo.CarParentHoodObject != null)
                {
                    GameObject hood = FindChildGameObjectByName(metaInfo.CarParentHoodObject, "hood", false);

                    int firstDigitInHoodName = -1;
                    // Matches the first digit run plus an optional "_" and "(". Index+1 keeps the
                    // name up to and including the first digit, e.g. "hood2_(1)" gives index 4, so
                    // the child searched for is "hood2". A name with no digits leaves -1 and the
                    // hood is skipped.
                    MatchCollection matchCollection = Regex.Matches(hood.name, @"\d+(_?\(?)");
                    if (matchCollection != null && matchCollection.Count > 0)
                    {
                        firstDigitInHoodName = matchCollection[0].Groups[0].Index+1;
                    }

                    if (firstDigitInHoodName >= 0)
                    {
                        GameObject chilren = FindChildGameObjectByName(hood, hood.name.Substring(0, firstDigitInHoodName), true);
                        if (chilren != null)
                        {
                            chilren.renderer.sharedMaterial = bodyMaterial;
                        }
                        else
                        {
                            DebugExt.LogWarning(metaInfo.name + " hood " + hood.name + " not found ");
                        }

                    }
                }

                // Runs only after a body material was found, so the reflection is rebuilt with the
                // new paint.
                UpdateCubemap(metaInfo);
            }
            else
            {
                DebugExt.LogWarning(metaInfo.CarName.ToLower() + "_body_" + colorMaterialName + " material not found!");
            }
        }
    }

    public void UpdateCubemap(CarMetaInfo metaInfo)
    {
        if (metaInfo.CubeMapRendererObject != null)
        {
            var cubemap = metaInfo.CubeMapRendererObject.GetComponent<RenderCubemapReflection>();
            cubemap.UpdateCubemap();
        }
    }

    public List<CarPaint> QueryAllCarPaint(int carId)
    {
        return QueryRecordsByColumnValue<CarPaint>("CarId", carId);
    }

    public void SetAllInactive(int carId)
    {
        // The id is bound as a parameter; Execute is used directly, so a car with no rows raises
        // nothing.
        dbManager.Execute("UPDATE " + TableName + "  SET IsActive = 0 WHERE CarId = ?", carId);
    }
}

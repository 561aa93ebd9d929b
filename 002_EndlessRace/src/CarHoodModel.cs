/*
 * Swaps each car's hood model for one that matches its engine upgrade stage, then reapplies
 * reflections and paint to the new hood. Start reads the shared car list and each car's installed
 * upgrades, and installs a hood for every car. InstallHood does the same for one car after an
 * upgrade. Each install replaces the "hood" child under the car's hood parent with a prefab loaded
 * by path, then starts a coroutine. On the next end of frame, that coroutine registers the new
 * meshes for cubemap reflections and applies the active paint.
 */
using EndlessRace.Common;
using UnityEngine;
using System.Collections;

public class CarHoodModel : GameObjectController {
    public CarMetaInfo[] CarInfo;
    private static CarHoodModel _instance;
    public ViewModelCommon ViewModel;
    public string PathToHoodResFolder = "Hood";

    // Use this for initialization
    void Start() {
        if(ViewModel == null) {
            ViewModel = FindObjectOfType(typeof(ViewModelCommon)) as ViewModelCommon;
        }
        // CarInfo is overwritten from CarVisualUpgradeParamsModel on Start, so any value set in
        // the inspector is discarded.
        CarInfo = CarVisualUpgradeParamsModel.Instance.CarInfo;

        foreach (CarMetaInfo metaInfo in CarInfo) {
            var installedUpgrade = ViewModel.RootCommon.ModelCarInstalledUpgrades.QueryCurrentllyInstalledUpgrades(metaInfo.CarId);
            // The engine stage of the installed upgrades picks the hood level; the car name is
            // passed as stored in the meta info, unlike InstallHood, which lowercases it.
            InstallHoodPrefab(metaInfo.CarName, installedUpgrade.Engine, metaInfo);
        }
    }

    /// <summary>
    /// Lazy singleton: reuses a scene instance if one exists, otherwise creates one on a new
    /// GameObject; it is not kept across scene loads.
    /// </summary>
    public static CarHoodModel Instance {
        get {
            if(_instance == null) {
                _instance = FindObjectOfType(typeof(CarHoodModel)) as CarHoodModel;

                if(_instance == null) {
                    GameObject go = new GameObject("_CarHoodModel");
                    _instance = go.AddComponent<CarHoodModel>();
                }
            }
            return _instance;
        }
    }

    public void InstallHood(EndlessRace.Cars.PlayerCar car, int stage) {
        foreach(CarMetaInfo metaInfo in CarInfo) {
            // Case-insensitive substring match, so a car name contained in several CarName entries
            // installs a hood on each of them.
            if(metaInfo.CarName.IndexOf(car.Name, System.StringComparison.OrdinalIgnoreCase) >= 0) {
                InstallHoodPrefab(car.Name.ToLower(), stage, metaInfo);
            }
        }
    }

    /// <summary>
    /// Maps the stage to one of four hood levels in bands of five: for example stage 7 gives level
    /// 1, 15 or higher gives level 3, and any value below 5, including negatives, gives level 0.
    /// </summary>
    public void InstallHoodPrefab(string carName, int stage, CarMetaInfo metaInfo) {
        if(stage < 5) {
            ReplaceHood(carName, metaInfo, 0);
        } else if(5 <= stage && stage < 10) {
            ReplaceHood(carName, metaInfo, 1);
        } else if(10 <= stage && stage < 15) {
            ReplaceHood(carName, metaInfo, 2);
        } else if(15 <= stage) {
            ReplaceHood(carName, metaInfo, 3);
        }

        // The repaint runs for every install, whichever level was chosen.
        StartCoroutine(Repaint(metaInfo));
    }

    void ReplaceHood(string carName, CarMetaInfo metaInfo, int level) {
        if(PerformanceController.Instance.CurrentPerfSetting.IsSimpleCarShader) {
            // The resource path is PathToHoodResFolder/carName/carName_hood_level, with a
            // "_simple" suffix when the current performance setting uses the simple car shader.
            ReplaceChildGameObject(PathToHoodResFolder + "/" + carName + "/" + carName + "_" + 
                "hood" + "_" + level + "_simple", "hood", metaInfo.CarParentHoodObject);
        }else {
            ReplaceChildGameObject(PathToHoodResFolder + "/" + carName + "/" + carName + "_" + 
                "hood" + "_" + level, "hood", metaInfo.CarParentHoodObject);
        }        
    }

    IEnumerator Repaint(CarMetaInfo metaInfo) {
        // Waits until the end of the frame so the hood object that was just swapped in can be
        // found under the parent.
        yield return new WaitForEndOfFrame();
        var hood = FindChildGameObjectByName(
                metaInfo.CarParentHoodObject, 
                "hood", 
                false
            );
        if(hood != null && PlayerCar.metaInfo != null) {
            // Each direct child renderer of the hood is added to the cubemap set, but only when
            // both the hood and PlayerCar.metaInfo exist.
            foreach(Transform child in hood.transform) {
                PlayerCar.metaInfo.AddMeshRendererToCubemap(child.renderer);
            }
        }
        
        // Paint is reapplied even if no hood was found.
        ViewModel.RootCommon.ModelCarPaint.ChangeMaterialToActive(metaInfo);
    }
}

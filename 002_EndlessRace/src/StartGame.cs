/*
 * Spawns the player's selected car and connects it to the driving camera, the physics timestep,
 * optional skidmarks, car info and record models, and the assist settings; PlayerAwake returns
 * early if spawning yields null. Start then picks the input controller and passes its name to the
 * current player car.
 */
using UnityEngine;

public class StartGame : MonoBehaviour
{
    public enum Controller
    {
        axis,
        mobile,
        automatic
    };
	
    public CarCamerasController carCamerasController;
    public CarCamerasController mapCameraController;
    public Camera drivingCam;
    GameObject StartTimer;
    public float fixedTimeStep = .02f;
    public Controller controller = Controller.automatic;
    SettingsMenu settingsMenu;
    GameObject selectedCar;
    public Skidmarks skidmarks;
    int lastIndex;
    CarCameras carCameras;
    Light mlight;
    private GameObject unityCar;
    private GameObject car;

    public void PlayerAwake()
    {
        // The spawn key is "Car_" plus the selected id, so id 3 asks for "Car_3".
        car = Player.spawner.Spawn("Car_" + PlayerSettingsModel.Instance.SelectedCarId);
        if (car == null)
        {
            return;
        }

        if (drivingCam == null)
        {
            drivingCam = Camera.main;
        }

        if (carCamerasController == null)
        {
            carCamerasController = drivingCam.GetComponent<CarCamerasController>();
        }

        settingsMenu = GetComponent<SettingsMenu>();

        carCameras = drivingCam.GetComponent<CarCameras>();
        // This sets the physics step for the whole scene: the default 0.02 means 50 fixed updates
        // per second.
        Time.fixedDeltaTime = fixedTimeStep;
        carCameras.mtarget = car.transform;
        if (car != null)
        {
            // Skidmarks are created only when the performance setting allows them, the car has
            // none yet, and a prefab is assigned.
            if (PerformanceController.Instance.CurrentPerfSetting.IsCarSkidmars &&  car.GetComponent<CarDynamics>().skidmarks == null && skidmarks)
            {
                Skidmarks skidmarksIns = Instantiate(skidmarks, new Vector3(0, 0, 0), Quaternion.identity) as Skidmarks;
                car.GetComponent<CarDynamics>().skidmarks = skidmarksIns;
            }
            CarMetaInfo ci= car.GetComponent<CarMetaInfo>();
            if (ci != null)
            {
                CarVisualUpgradeParamsModel.Instance.CarInfo = new CarMetaInfo[] { ci };
				// The record is matched by a filter string such as "Id = 3" and marked as broken
				// in.
				ViewModelGame.Instance.RootGame.ModelPlayerCarGame.UpdateRecord("Id = " + ci.CarId, "IsBreakIn", true);
                ViewModelGame.Instance.RootGame.ModelAchievementGame.DriveEachCarsAtLeastOnce ();
            }
            else
                Debug.LogWarning("Set CarMetaInfo to " + car.name);

            Player.lane.SetAssist(ViewModelGame.Instance.RootGame.ModelSettings.SteeringAssist);
            PlayerCar.current.SetAssist(ViewModelGame.Instance.RootGame.ModelSettings.TractionAssist);
        }
    }

    void Start()
    {
        // Automatic is turned into mobile here, so the car never receives "automatic".
        if (controller == Controller.automatic)
            controller = Controller.mobile;

        // The car gets the enum member's name as text, either "axis" or "mobile".
        PlayerCar.current.activeController = controller.ToString();
    }
}

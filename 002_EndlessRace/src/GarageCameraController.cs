/*
 * Steers the garage camera and the parked cars. While the camera's target pivot matches the first
 * ignore pivot, a touch that hits a pedestal on layerNum selects that pedestal's car in the cars
 * table. When the static PlayerCarViewContext.OnCarSelect event fires, the back button is shown.
 * The camera is then sent to the pivot indexed by the selected car's Id, and only that car is
 * moved to CarParkPoint.
 */
using UnityEngine;
using EndlessRace.Contexts;
using EndlessRace.Cars;

public class GarageCameraController : MonoBehaviour {

    public ViewModelGarage ViewModelGarage;

    public GameObject[] Pivots;

    private CameraToPosition camToPos;
    public Transform CarParkPoint;
    public int layerNum = 14;

    private void Start()
    {
        // Static event, so the subscription is removed in OnDestroy; otherwise the event would
        // keep calling this instance after it is destroyed.
        PlayerCarViewContext.OnCarSelect += OnCarSelect;
        camToPos = (CameraToPosition)GetComponent(typeof (CameraToPosition));
        SetViewModel();
    }

    private void Reset()
    {
        SetViewModel();
    }

    private void SetViewModel()
        {
        if (ViewModelGarage == null) {
                ViewModelGarage = FindObjectOfType(typeof (ViewModelGarage)) as ViewModelGarage;
            
        }
    }



    void Update(){

        // Touch picking works only while the camera is headed for the first ignore pivot, compared
        // by name.
        if (camToPos.IgnorePivots[0].name == camToPos.NewPivot.name) {
                foreach (Touch touch in Input.touches) {
                if (touch.phase == TouchPhase.Began) {
                    var camera = GetComponent<Camera>();
                    var ray = camera.ScreenPointToRay(touch.position);
                    RaycastHit clickHit;
                    // With the default layerNum of 14, the mask is 1 << 14 = 16384, so only
                    // colliders on layer 14 within 50 units are hit.
                    LayerMask mask = 1 << layerNum;
                    if (Physics.Raycast (ray, out clickHit, 50, mask)) {
                        camToPos.SetMoveToPosState();
                        int buttonId;
                        // The last character of the hit object's name is the pedestal number, so
                        // "Pedestal3" selects item 3; a non-digit ending only logs a warning.
                        if (int.TryParse(clickHit.transform.name.Substring(clickHit.transform.name.Length - 1), out buttonId)) {
                            ViewModelGarage.RootGarage.PlayerCarUI.CarsTable.SelectItem(buttonId);
                            ViewModelGarage.RootGarage.PlayerCarUI.OnSelectTableItem();
                        }
                        else {
                            Debug.LogWarning("Set last symbol as position number in pedistal gameobject name ");
                        }
                    }
                }
                }
        }
    }
    public void OnCarSelect()
    {
        ViewModelGarage.RootGarage.BackButtonUI.IsVisible = true;
        MoveCameraToPos();
        SwitchCar();
    }

    private void SwitchCar()
    {
        var id = ViewModelGarage.RootGarage.PlayerCarUI.SelectedCar.Id;
        foreach (var meta in PlayerCarModel.Instance.CarsInfo) {
            // Each car's parent transform is moved: the selected car goes to CarParkPoint, and all
            // others go to (1000, 1000, 1000) instead of being deactivated.
            meta.transform.parent.position = meta.CarId == id ? CarParkPoint.position : Vector3.one*1000;
        }

    }

    public void MoveCamToGarageSurvayPoint(){
        ViewModelGarage.RootGarage.ActionButtonsUI.Hide();
        // Pivot 0 serves as the survey point, while MoveCameraToPos indexes Pivots by car Id, so
        // Pivots needs an entry for every car id.
        GameObject nextPivot = Pivots[0];

        camToPos.SetMoveToPosState();
        camToPos.SetNewPivot(nextPivot);
    }

    public void MoveCameraToPos()
    {
        var id = ViewModelGarage.RootGarage.PlayerCarUI.SelectedCar.Id;
        GameObject nextPivot = Pivots[id];

        camToPos.SetMoveToPosState();
        camToPos.SetNewPivot(nextPivot);

    }

    private void OnDestroy()
        {
            PlayerCarViewContext.OnCarSelect -= OnCarSelect;
        }
}

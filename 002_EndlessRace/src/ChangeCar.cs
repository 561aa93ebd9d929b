/*
 * Drives the garage car picker, where each instance acts as one button: left arrow, right arrow, a
 * fixed car button or the start button. All instances share one static index into Pivots. A click
 * first updates that index according to the button's Direction. Every later step then reads the
 * index: arrow visibility, the camera move to the matching pivot, the CharBarPanel, the back
 * button sprite and the upgradable car. Arrow clicks keep the index between 1 and the last pivot.
 * At index 0 CharBarPanel is hidden and the plain back sprite shows.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class ChangeCar : MonoBehaviour {
    public enum Directions {Left,Right,Fixed,Start}
    public GameObject[] Pivots;

    public GameObject ButtonLeft;
    public GameObject ButtonRight;
     public GameObject CharBarPanel;
    public GameObject BackButton;

    private ViewModelGarage viewModelGarage;

    public Directions Direction;
    public int StartPivotIndex;
    GameObject _camera3D;
    /// <summary>
    /// Static, so left, right, fixed and start buttons all read and write the same value until some
    /// instance's OnDestroy resets it to 0.
    /// </summary>
    static int _currentIndex = 0;

    public ViewModelGarage ViewModelGarage
    {
        get {
            if (viewModelGarage == null) {
                viewModelGarage = FindObjectOfType(typeof (ViewModelGarage)) as ViewModelGarage;
            }
            return viewModelGarage;
        }
    }

    public static int CurrentIndex
    {
        get { return _currentIndex; }
        set { _currentIndex = value; }
    }

    private void Awake()
        {
            // A direction button with no explicit target uses itself, so ControlButtonsVisibility
            // can hide or show it.
            if (Direction == Directions.Left && ButtonLeft == null) {
                ButtonLeft = gameObject;
            }else if(Direction == Directions.Right && ButtonRight == null){
                ButtonRight = gameObject;
            }
            // The camera is found by tag and must carry a CameraToPosition component, which
            // MoveCameraToPos uses.
            _camera3D = GameObject.FindGameObjectWithTag("Garage_Camera3d");
            if (CurrentIndex < 0) {
                CurrentIndex = 0;
            }
            // Runs in every instance's Awake and sends the camera to the pivot at the shared
            // index, so Pivots must have an entry at that index.
            MoveCameraToPos();
        }

    private void OnDestroy()
        {
            // Destroying any instance resets the shared index, so the next load starts at pivot 0.
            CurrentIndex = 0;
        }

    protected virtual void OnClick()
    {
        // The index changes first because each following step reads it.
        SetCurrentIndex();	
        ControlButtonsVisibility();
        MoveCameraToPos();
        ManageCharBar();
		ControlBackBtnVisibility();    
		SetUpgradableCar();            
    }

    public void MoveCameraToPos()
    {
       
       
        GameObject nextPivot = Pivots[CurrentIndex];

        CameraToPosition camToPos = (CameraToPosition)_camera3D.GetComponent(typeof(CameraToPosition));
        // Switches the camera component into its moving state, then hands it the pivot to head
        // for.
        camToPos.SetMoveToPosState();
        camToPos.SetNewPivot(nextPivot);

    }

    private void ManageCharBar()
    {
        if (CurrentIndex > 0) {
            EnableButton(CharBarPanel);
        }else {
            DisableButton(CharBarPanel);
        }
    }

    private void SetCurrentIndex()
    {
        if (Direction == Directions.Left) {
            CurrentIndex--;
            // Left stops at 1, never 0: at index 1, a left click gives 0, which is clamped back to
            // 1.
            if (CurrentIndex < 1) {
                    CurrentIndex = 1;
            }
        }else if (Direction == Directions.Right) {
            CurrentIndex++;
            // Right stops at the last pivot: with 5 pivots, index 4 plus one is clamped back to 4.
            if (CurrentIndex >= Pivots.Length) {
                CurrentIndex = Pivots.Length - 1;
            }
        }else if (Direction == Directions.Fixed) {
            // The car id is the first run of digits in this object's name, so "Car3" gives 3; a
            // name with no digits makes int.Parse throw. The index is then taken from the fetched
            // car's Id.
            var buttonId = int.Parse(Regex.Match(transform.name, @"\d+").Value);
            var selectedCar = ViewModelGarage.RootGarage.ModelPlayerCar.QueryRecordByPrimaryKey<EndlessRace.Cars.PlayerCar>(buttonId);
            ViewModelGarage.RootGarage.PlayerCarUI.SelectedCar = selectedCar;
            CurrentIndex = selectedCar.Id;
            
        }else if (Direction == Directions.Start) {
            CurrentIndex = StartPivotIndex;
        }
    }

    protected void SetUpgradableCar()
        {
				// Index n maps to Cars[n - 1], so at index 0 UpgradableCar is left unchanged.
				if (CurrentIndex > 0)
						ViewModelGarage.RootGarage.PlayerCarUI.UpgradableCar = ViewModelGarage.RootGarage.PlayerCarUI.Cars [CurrentIndex - 1];
        }
        protected void ControlButtonsVisibility()
        {
            // The start button hides both arrows whatever the index is.
            if (Direction == Directions.Start) {
                DisableButton(ButtonLeft);
                DisableButton(ButtonRight);
                return;
            }
        
            // Left is hidden at index 1 or less, matching the clamp in SetCurrentIndex; right is
            // hidden on the last pivot.
            if (CurrentIndex <= 1) {
                DisableButton(ButtonLeft);
            }else {
                EnableButton(ButtonLeft);
            }
            if (CurrentIndex < Pivots.Length-1) {
                EnableButton(ButtonRight);
            }else {
                DisableButton(ButtonRight);
            }    
        }

    private void ControlBackBtnVisibility()
    {
        if (BackButton == null) {
            return;
        }
        Transform backgroundTr = null;
        Transform bgWithArrowTr = null;
        // Only direct children are searched, by exact name; if either is missing, a warning is
        // logged and nothing is switched.
        foreach(Transform child in BackButton.transform){
            if (child.name == "Background") {
                backgroundTr = child;
            }
            if (child.name == "Background_With_Arrow") {
                bgWithArrowTr = child;
            }
        }
        if (backgroundTr == null || bgWithArrowTr == null) {
            Debug.LogWarning("Set names: Background and Background_With_Arrow for back buttons background sprites");
            return;
        }
        // Above 0 the arrow sprite shows; at 0 the plain background shows.
        if( CurrentIndex > 0){
            DisableButton(backgroundTr.gameObject);
            EnableButton(bgWithArrowTr.gameObject);
        }else{
            DisableButton(bgWithArrowTr.gameObject);
            EnableButton((backgroundTr.gameObject));
        }
    }

        private void DisableButton(GameObject button)
        {
            // Null-tolerant, so optional targets such as an unset CharBarPanel are skipped.
            if (button != null) {
                button.SetActive(false);
            }

        }

        private void EnableButton(GameObject button)
        {
            if (button != null) {
                button.SetActive(true);
            }

        }
}

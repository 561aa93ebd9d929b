/*
 * Holds the garage view model, finding one when none is assigned, in the editor on Reset and at
 * runtime on Start, plus an info-dialog close delay.
 */
using UnityEngine;
using EndlessRace;

public class StoreKitEventListenerGarage : MonoBehaviour {
	public ViewModelGarage ViewModel;
    public float WaitTimeBeforeCloseInfoDialog = 3f;

    void Start() {
        InitViewModel();
    }

    void Reset() {
        InitViewModel();
    }

    void InitViewModel() {
        // Init View Model
        if (ViewModel == null) {
            ViewModel = FindObjectOfType(typeof(ViewModelGarage)) as ViewModelGarage;
        }
    }
}

/*
 * Button handler that logs a "Tapjoy" click, then opens Tapjoy's offer wall.
 */
using UnityEngine;
using EndlessRace;

public class ShowTapjoyOffers : MonoBehaviour {
    public void OnClick() {
        ViewModelGarage.Instance.RootGarage.ModelSettings.ButtonClickLogged("Tapjoy");
        TapjoyPlugin.ShowOffers();
    }
}

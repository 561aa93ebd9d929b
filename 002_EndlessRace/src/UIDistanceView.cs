/*
 * Each frame, writes the current car's distance, converted and localized by UnitsConverter, into
 * this object's label, and writes the unit text it returns into DistanceUnitsLabel.
 */
using UnityEngine;

public class UIDistanceView : MonoBehaviour 
{
    public UISpeedButton speedButton;
    public UILabel DistanceUnitsLabel;

    private UILabel distanceLabel;

    private void Start()
    {
        distanceLabel = GetComponent<UILabel>();
    }

    private void Update()
    {
        string units;
        distanceLabel.text = UnitsConverter.instance.LocalizeDistance(PlayerCar.current.distance, out units);
        DistanceUnitsLabel.text = units;
    }
}

/*
 * Shows the current gear on a label when the drivetrain shifts: gear 0 shows "R" and turns on the
 * reverse indicator, gear 1 shows "N", and higher gears show gear minus one, so gear 3 reads "2".
 * If either reference is missing it only logs a message.
 */
using UnityEngine;

public class UIGearboxView : MonoBehaviour
{
    public UILabel GearboxModeLabel;
    public GameObject ReverseSpeedIndicator;

    void Start()
    {
        PlayerCar.drivetain.onShiftGear += OnShiftGear;
    }

    void OnShiftGear(int gear)
	{
        if (GearboxModeLabel != null && ReverseSpeedIndicator != null)
        {
            switch (gear)
            {
                case 0:
                    GearboxModeLabel.text = "R";
                    ReverseSpeedIndicator.gameObject.SetActive(true);
                    break;
                case 1:
                    GearboxModeLabel.text = "N";
                    ReverseSpeedIndicator.gameObject.SetActive(false);
                    break;
                default:
                    ReverseSpeedIndicator.gameObject.SetActive(false);
                    GearboxModeLabel.text = (gear - 1).ToString();
                    break;
            }
        }
        else
        {
            Debug.Log("Set gearbox mode label and reverse speed indicator");
        }
	}
}

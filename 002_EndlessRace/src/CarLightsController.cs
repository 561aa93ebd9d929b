/*
 * Drives the player car's light objects. Stop lights follow brake input every frame, reverse
 * lights follow gear changes through the drivetrain event, and headlights switch on request. Any
 * of these light objects may be null and is then skipped.
 */
using UnityEngine;

public class CarLightsController : MonoBehaviour
{
    public Camera userCamera;
    public float headTimeout = 0.5f;
    public bool forbidHeadlights;

    private float lastHeadSwitch;
    public bool enableControllers = false;

	private void Start () 
    {
        PlayerCar.drivetain.onShiftGear += OnShiftGear;
        // enableControllers becomes true only when the countdown raises its go event.
        Player.countdown.onGo += delegate { enableControllers = true;};
	}
	
	private void Update ()
    {
        if(PlayerCar.metaInfo.StopLights != null)
            PlayerCar.metaInfo.StopLights.SetActive(PlayerCar.drivetain.carController.brakeInput > 0.1f);
    }

    private void OnShiftGear(int gear)
    {
        if (PlayerCar.metaInfo.ReverseLights != null)
            PlayerCar.metaInfo.ReverseLights.SetActive(gear == PlayerCar.drivetain.firstReverse);
    }

    public void SwitchHeadlight(bool status, bool noTimeout = false)
    {
        if (forbidHeadlights)
            return;
        
        var t = Time.time;

        // A switch within headTimeout seconds of the last one is ignored unless noTimeout is set.
        // The timestamp is updated even when the state does not change, so repeated same-state
        // calls keep moving the window forward.
        if (!noTimeout && t - lastHeadSwitch < headTimeout)
            return;

        lastHeadSwitch = t;

        if (PlayerCar.metaInfo.Headlights != null && status != PlayerCar.metaInfo.Headlights.activeSelf)
            PlayerCar.metaInfo.Headlights.SetActive(status);
    }

    public bool CheckHeadlights()
    {
        return PlayerCar.metaInfo.Headlights != null && PlayerCar.metaInfo.Headlights.activeSelf;
    }
}

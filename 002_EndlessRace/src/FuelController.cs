/*
 * Models the car's fuel tank. Roughly every processingFrequency seconds, Update reads the car's
 * distance and burns consumptionRate fuel per unit travelled since the last check. At zero it
 * disables the car's controls and raises onEmpty. Fill turns the controls back on when fuel goes
 * into an empty tank, and Activate toggles this component and reports it through onActivate.
 */
using UnityEngine;

public class FuelController : MonoBehaviour
{
    public delegate void OnActivate(bool active);
    public delegate void OnEmpty();

    public float maxVolume = 100.0f;
    public float currentVolume = 100.0f;
    public float consumptionRate = 0.01f;
    public float processingFrequency = 1;

    private float timeout = 0;
    private float lastDistance;

    public event OnEmpty onEmpty;
    public event OnActivate onActivate;

    public float normalizedVolume
    {
        get { return currentVolume / maxVolume; }
    }

    public void Initialize(float volume)
    {
        currentVolume = Mathf.Clamp(volume, 0, maxVolume);
    }

    public void Activate(bool active)
    {
        enabled = active;

        if (onActivate != null)
            onActivate(active);
    }

    public void Fill(float amount)
    {
        float nextVolume = currentVolume + amount;

        if (currentVolume == 0 && nextVolume > 0)
            PlayerCar.current.ActivateControls(true, true);

        // Amounts above capacity are capped at maxVolume.
        currentVolume = nextVolume <= maxVolume ? nextVolume : maxVolume;
    }

    private void Update()
    {
        timeout += Time.deltaTime;

        if (timeout < processingFrequency)
            return;

        timeout = 0;

        float currentDistance = PlayerCar.current.realDistance;

        // lastDistance moves forward even when the tank is empty, so distance covered while empty
        // is never charged after a refill. For example, at a rate of 0.01, 250 units travelled
        // burns 2.5 fuel.
        float deltaDistance = currentDistance - lastDistance;
        lastDistance = currentDistance;

        if (currentVolume < float.Epsilon)
            return;

        currentVolume -= consumptionRate * deltaDistance;

        if (currentVolume <= 0)
        {
            currentVolume = 0;

            PlayerCar.current.ActivateControls(false, false);

            if (onEmpty != null)
                onEmpty();
        }
    }
}

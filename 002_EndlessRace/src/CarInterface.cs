/*
 * Applies timed effects to the player's car: a power multiplier, a grip change with slips allowed,
 * and a forward force added each physics step. A new call to either coroutine effect stops the
 * running one and restarts its timer. When that timer ends, the value goes back to 1 and slips are
 * turned off. The force runs from ApplyForce until its duration has passed in FixedUpdate.
 */
using UnityEngine;
using System.Collections;

public class CarInterface : MonoBehaviour
{
    private float applyForceStart, applyForceDuration;
    private float force;
    private Coroutine powerMultRoutine, gripRoutine;

    private IEnumerator ApplyPowerMultHelper(float target, float duration)
    {
        PlayerCar.drivetain.powerMultiplier = target;
        yield return new WaitForSeconds(duration);
        PlayerCar.drivetain.powerMultiplier = 1;
    }

    public void ApplyPowerMult(float target, float duration)
    {
        // Stopping the older routine first keeps its earlier timer from resetting the multiplier
        // to 1 while the newer effect should still hold.
        if (powerMultRoutine != null) StopCoroutine(powerMultRoutine);
        powerMultRoutine = StartCoroutine(ApplyPowerMultHelper(target, duration));
    }

    private IEnumerator ApplyGripHelper(float target, float duration)
    {
        PlayerCar.dynamics.SetGripMaterial(target);
        /* HACK: enables oversteer */
        PlayerCar.arcader.allowSlips = true;
        yield return new WaitForSeconds(duration);
        PlayerCar.arcader.allowSlips = false;
        PlayerCar.dynamics.SetGripMaterial(1);
    }

    public void ApplyGrip(float target, float duration)
    {
        if (gripRoutine != null) StopCoroutine(gripRoutine);
        gripRoutine = StartCoroutine(ApplyGripHelper(target, duration));
    }

    public void ApplyForce(float f, float d)
    {
        force = f;
        applyForceDuration = d;
        applyForceStart = Time.time;
    }

    private void FixedUpdate()
    {
        // A start time of zero marks no active force. The force is added every step until
        // Time.time minus the start reaches the duration, e.g. a start of 5 with a duration of 2
        // pushes until 7.
        if (applyForceStart > 0.0f)
        {
            PlayerCar.currentRigidbody.AddForce(PlayerCar.currentTransform.forward * force);

            if (Time.time - applyForceStart >= applyForceDuration)
                applyForceStart = 0.0f;
        }
    }
}

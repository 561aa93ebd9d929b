/*
 * Supplies car input on mobile, steering from device tilt unless a ControlDefault is assigned,
 * which then provides steering, throttle and brake.
 */
using System;
using UnityEngine;

public class MobileCarController : CarController
{
    public ControlDefault control;

    [Serializable]
    public class TouchButton
    {
        public GUITexture texture;
        public float alphaButtonDown = 0.2f;
        public float alphaButtonReleased = 0.3f;
    }

    public override void GetInput(out float throttleInput, out float brakeInput, out float steerInput, out float handbrakeInput, out float clutchInput, out bool startEngineInput, out int targetGear)
    {
        clutchInput = 0;
        startEngineInput = false;

        // The two negations cancel, leaving the accelerometer x clamped to -1..1; tilt x of 1.4
        // gives steer 1.
        steerInput = -Mathf.Clamp(-Input.acceleration.x, -1, 1);
        throttleInput = 0.0F;
        brakeInput = 0.0F;
        handbrakeInput = 0.0F;
        // Asking for the current gear means this input never shifts.
        targetGear = drivetrain.gear;

        // When set, this replaces the tilt steering and the zero throttle and brake.
        if (control != null)
            control.GetValues(out steerInput, out throttleInput, out brakeInput);
    }
}

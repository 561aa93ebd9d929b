/*
 * Defines timed effects the player can receive. The base class stores a duration and amount and
 * starts timing when Launch is called. HasFinished stays false until launch, then becomes true
 * once duration seconds of game time have passed. Car effects reach the car through
 * Player.carInterface, while the others act on damage, the camera or cash. A false return from
 * Launch makes PlayerEffectController drop the effect.
 */
using UnityEngine;

public class PlayerEffect
{
    public PlayerEffect(float effectDuration, float effectAmount)
    {
        type = PlayerEffectType.Unknown;
        duration = effectDuration;
        amount = effectAmount;
        // A negative start time marks an effect that has not been launched.
        startTime = -1f;
    }

    public PlayerEffectType type { get; protected set; }

    public float duration { get; private set; }

    public float amount { get; private set; }

    public float startTime { get; private set; }

    public bool HasFinished()
    {
        // Time.time is scaled time, so effect timers stop while timeScale is paused at 0.
        if (startTime >= 0f && Time.time - startTime >= duration)
            return true;
        return false;
    }

    public virtual bool Launch()
    {
        startTime = Time.time;
        return true;
    }
}


public class CarEffect : PlayerEffect
{
    public CarEffect(float duration, float amount)
        : base(duration, amount)
    {}

    /// <summary>
    /// Subclasses override LaunchCarEffect instead, so timing always starts before the car is
    /// touched.
    /// </summary>
    public override bool Launch()
    {
        if (!base.Launch())
            return false;

        return LaunchCarEffect(Player.carInterface);
    }

    protected virtual bool LaunchCarEffect(CarInterface carInterface)
    {
        return true;
    }
}


public class TurboEffect : CarEffect
{
    public TurboEffect(float duration, float amount)
        : base(duration, amount)
    {
        type = PlayerEffectType.Turbo;
    }

    protected override bool LaunchCarEffect(CarInterface carInterface)
    {
        carInterface.ApplyPowerMult(amount, duration);

        const float appliedForce = 50000;
        // The extra push shrinks with speed; e.g. speed 75 gives ratio 0.5 and a force of 25000,
        // and at 150 or more no force is added.
        var speedRatio = Mathf.Clamp01(PlayerCar.current.speed / 150f);

        carInterface.ApplyForce(appliedForce * (1f - speedRatio), 1f);

        return true;
    }
}


public class AnchorEffect : CarEffect
{
    public AnchorEffect(float duration, float amount)
        : base(duration, amount)
    {
        type = PlayerEffectType.Anchor;
    }

    protected override bool LaunchCarEffect(CarInterface carInterface)
    {
        carInterface.ApplyPowerMult(amount, duration);

        return true;
    }
}


public class OilEffect : CarEffect
{
    public OilEffect(float duration, float amount)
        : base(duration, amount)
    {
        type = PlayerEffectType.Oil;
    }

    protected override bool LaunchCarEffect(CarInterface carInterface)
    {
        carInterface.ApplyGrip(amount, duration);

        return true;
    }
}


public class InvincibilityEffect : PlayerEffect
{
    public InvincibilityEffect(float duration)
        : base(duration, 0.0f)
    {
        type = PlayerEffectType.Invincibility;
    }

    public override bool Launch()
    {
        if (!base.Launch())
            return false;

        Player.damage.Invincible(duration);

        return true;
    }
}


public class FlashEffect : PlayerEffect
{
    public FlashEffect(float duration, float amount, float fadeDuration, Vector4 flashColor)
        : base(duration, amount)
    {
        type = PlayerEffectType.Flash;

        fade = fadeDuration;
        color = flashColor;
    }

    public float fade { get; private set; }

    public Vector4 color { get; private set; }

    /// <summary>
    /// The camera is checked before base.Launch, so a failed flash leaves startTime unset and is
    /// not added.
    /// </summary>
    public override bool Launch()
    {
        var cam = Camera.main;
        CameraInterface camInt;

        if (cam == null || (camInt = cam.GetComponent<CameraInterface>()) == null)
        {
            Debug.Log("Failed to get camera interface");
            return false;
        }

        if (!base.Launch())
            return false;

        // amount scales the whole color vector; e.g. 0.5 halves each component.
        camInt.ApplyFlash(amount * color, duration, fade);

        return true;
    }
}


public class MagnateEffect : PlayerEffect
{
    public MagnateEffect(float duration, float amount)
        : base(duration, amount)
    {
        type = PlayerEffectType.Magnate;
    }

    public override bool Launch()
    {
        if (!base.Launch())
            return false;

        Player.cash.Multiply(amount, duration);

        return true;
    }
}

/*
 * Tracks the player car's hit points and turns sharp drops in speed into damage. Each physics step
 * compares speed with the previous step. A deceleration beyond minimumAcceleration, outside
 * invincibility or the ethereal state, is scaled, clamped and passed to ReduceHP. SetHP updates
 * smoke and fire effects, raises onHPChange and tints the damage glass. ReduceHP then raises
 * onDamage and says whether the hit was fatal.
 */
using UnityEngine;
using System.Collections;

public class DamageCounter : MonoBehaviour
{
    public delegate void OnDamage(float amount, bool dead);
    public delegate void OnHPChange(float hp, float maxHP);

    public bool invincible = false;
    public ProgressiveCoefficient coefficient;

    public float maxHP = 100;
    public float hp = 100;

    public float damageScalingFactor = 1;
    public float maxLost = 30;
    public float minDamageLimit = 5;

    public float aThreshold = -2000;

    public float minimumAcceleration = 150f;
    public float minimumSpeed = 10f;
    public float dmgEffectThreshold = 0.3f;

	public GameObject DamageGlass;
    
	private float v0;

    public event OnDamage onDamage;
    public event OnHPChange onHPChange;

    private IEnumerator Invincibility(float duration)
    {
        invincible = true;
        
		yield return new WaitForSeconds(duration);
        
        invincible = false;
		
		DamageGlass.renderer.material.color = new Color(0,0,0,0);
    }

    public void Invincible(float duration)
    {
        // Stopping by name and restarting lets a new call cancel the running window, so the new
        // duration counts from now.
        StopCoroutine("Invincibility");
        StartCoroutine("Invincibility", duration);
    }

    private void SetHP(float newHP)
	{
		// hp is clamped at zero, so a fatal hit leaves it at exactly zero.
		hp = Mathf.Max(newHP, 0);

		if(PerformanceController.Instance.CurrentPerfSetting.IsCarSmokeFire)
		{
			if(PlayerCar.metaInfo.damageEffect!= null)
			{
				PlayerCar.metaInfo.damageEffect.SetActive(hp/maxHP < dmgEffectThreshold);
			}
			
			if(PlayerCar.metaInfo.deathEffect!= null)
			{
				PlayerCar.metaInfo.deathEffect.SetActive(Mathf.Approximately(hp,0));
			}
		}

		if(onHPChange != null)
		{
			onHPChange(hp,maxHP);
		}

		// Tint bands: above half health the glass is black, from 5 to 50 percent it is red, and at
		// or below 5 percent it is white. For example, 30 of 100 HP gives 0.3, which is red.
		float fraction = hp/maxHP;

        if (fraction > 0.5f)
        {
            DamageGlass.renderer.material.SetColor("_Control_Color", new Color(0, 0, 0, 1));
        }
        else if (fraction <= 0.5f && fraction > 0.05f)
        {
            DamageGlass.renderer.material.SetColor("_Control_Color", new Color(1, 0, 0, 1));
        }
        else
        {
            DamageGlass.renderer.material.SetColor("_Control_Color", new Color(1, 1, 1, 1));
        }
	}


    public void ReduceHP(float amount)
    {
        // Once HP is at zero, later hits are ignored, so onDamage reports dead as true at most
        // once.
        if (hp <= 0)
            return;

        SetHP(hp - amount);

        bool dead = hp <= 0;

        if (onDamage != null && amount > 0)
            onDamage(amount, dead);
    }

    public void Repair()
    {
        SetHP(maxHP);
    }

    private void FixedUpdate()
    {
        float v = PlayerCar.current.speed;
        // Deceleration in speed units per second, e.g. a speed drop from 20 to 14 over a 0.02 s
        // step gives a = -300.
        float a = (v - v0) / Time.deltaTime;
        
        if (!invincible && !PlayerCar.current.isEthereal && a < -minimumAcceleration)
        {
            float dmgCoeff = coefficient == null ? 1 : coefficient.GetValue(PlayerCar.current.distance);

            // Continuing that example with a factor of 1: 100 * 300 / 3000 = 10, which is inside
            // the 5 to 30 clamp, then multiplied by the distance coefficient (1 without one).
            // Every qualifying hit costs at least minDamageLimit times the coefficient.
            float amount = dmgCoeff * 
                          Mathf.Clamp(damageScalingFactor * 100 * Mathf.Abs(a) / 3000, 
                                      minDamageLimit, 
                                      maxLost);

            ReduceHP(amount);
        }

        // v0 is stored every step, even when damage is skipped, so the next step compares only
        // against the latest speed.
        v0 = v;
    }
}

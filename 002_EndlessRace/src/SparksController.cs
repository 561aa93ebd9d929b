/*
 * Emits sparks at contact points while the player car keeps scraping against something, and takes
 * a small share of HP for it. Start turns the object off when the performance setting disables
 * sparks; otherwise it hooks the car's repeated-collision event. Above initialSpeed, each contact
 * has an even chance to emit one spark.
 */
using UnityEngine;

public class SparksController : MonoBehaviour
{
    private ParticleSystem sparks;
    private float lastEmit;

    public static float delay = 0.5f;

    /// <summary>
    /// Static, so every sparks controller shares the damage cooldown: scraping costs at most 2
    /// percent of max HP per delay seconds, e.g. 2 HP of 100 every half second, no matter how many
    /// instances exist.
    /// </summary>
    public static float lastTime;

    public float initialSpeed = 10.0f;

	private void Start ()
    {
        if (!PerformanceController.Instance.CurrentPerfSetting.IsSparks)
        {
            gameObject.SetActive(false);
            return;
        }

        sparks = gameObject.GetComponent<ParticleSystem>();

        PlayerCar.current.onCollideAgain += OnCollideAgain;
	}

    private void OnCollideAgain(GameObject target, Collision col)
    {
        if (PlayerCar.current.speed > initialSpeed)
        {
            var contacts = col.contacts;

            // Random.Range with int arguments excludes the upper bound, so it returns 0 or 1.
            foreach (var contact in contacts)
                if (Random.Range(0, 2) == 0)
                    sparks.Emit(contact.point,
                                -0.1f * (Quaternion.Euler(Random.Range(-30f, 30f),
                                                         Random.Range(-30f, 30f),
                                                         Random.Range(-30f, 30f))
                                                         * PlayerCar.current.velocity),
                                sparks.startSize,
                                sparks.startLifetime,
                                sparks.startColor);

            // The shared cooldown starts when damage is applied, not when sparks are emitted, so
            // sparks keep flying between damage ticks.
            if (Time.time - lastTime > delay)
            {
                Player.damage.ReduceHP(Player.damage.maxHP * 0.02f);
                lastTime = Time.time;
            }
        }
    }
}

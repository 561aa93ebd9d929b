/*
 * Feeds the player car's speed into a sibling ArrowController each frame, disabling itself in
 * Awake when none exists.
 */
using UnityEngine;

public class SpeedArrowController : MonoBehaviour
{
    private ArrowController arrow;

    void Awake()
    {
        arrow = gameObject.GetComponent<ArrowController>();
        if (arrow == null)
        {
            this.enabled = false;
        }
    }

    void Update()
    {
        arrow.UpdateValue(PlayerCar.current.speed);
    }
}

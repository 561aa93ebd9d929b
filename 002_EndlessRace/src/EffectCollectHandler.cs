/*
 * Subscribes to player effect events and restarts the Flicker on the first panel whose name
 * contains the effect type, ignoring case.
 */
using UnityEngine;

public class EffectCollectHandler : MonoBehaviour
{
    public GameObject[] EffectPanels;
    public Flicker flicker;

    void Start()
    {
        Player.effects.onEffect += OnEffectCollected;
    }

    void OnEffectCollected(PlayerEffect e, PlayerEffectController.Status status)
    {
        foreach(var p in EffectPanels)
        {
            if (p.name.IndexOf(e.type.ToString(), System.StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                var f = p.GetComponent<Flicker>();
                // A RemovingSoon status passes zero duration, so the Flicker hides on its next
                // Update. Any other status runs it for the effect's full duration.
                f.Animate(status == PlayerEffectController.Status.RemovingSoon ? 0f : e.duration);
                break;
            }
        }
    }
}

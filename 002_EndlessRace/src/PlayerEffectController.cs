/*
 * Holds the running player effects. AddEffect launches a new effect, replaces a running one of the
 * same type or appends it, and removes a running Turbo or Anchor that opposes it. Update removes
 * finished effects, raising RemovingSoon for each just before it is removed.
 */
using System.Collections.Generic;
using UnityEngine;


public class PlayerEffectController : MonoBehaviour
{
    public enum Status
    {
        Added,
        Updated,
        RemovingSoon
    }

    public delegate void OnEffect(PlayerEffect e, Status status);


    private List<PlayerEffect> current = new List<PlayerEffect>();

    public event OnEffect onEffect;

    private void Update()
    {
        // The list is walked backwards so RemoveAt does not skip the next entry.
        for (int i = current.Count - 1; i >= 0; --i)
        {
            if (current[i].HasFinished())
            {
                RemoveEffect(i);
            }
        }
    }

    private void RemoveEffect(int i)
    {
        if (onEffect != null)
            onEffect(current[i], Status.RemovingSoon);

        current.RemoveAt(i);
    }

    public void AddEffect(PlayerEffect effect)
    {
        // An effect that fails to launch is discarded with no event.
        if (effect.Launch()) // then effect is valid
        {
            int sameEffect = -1;
            // Walking backwards, sameEffect ends at the lowest index of a matching type.
            for (int i = current.Count - 1; i >= 0; --i)
            {
                if (current[i].type == effect.type)
                    sameEffect = i;
                if ((current[i].type == PlayerEffectType.Anchor && effect.type == PlayerEffectType.Turbo) ||
					(current[i].type == PlayerEffectType.Turbo && effect.type == PlayerEffectType.Anchor))
					RemoveEffect(i);
            }

            Status curStatus;

            if (sameEffect < 0)
            {
                current.Add(effect);
                curStatus = Status.Added;
            }
            else
            {
                // The replaced effect gets no RemovingSoon event; the new one carries its own
                // freshly started timer.
                current[sameEffect] = effect;
                curStatus = Status.Updated;
            }

            if (onEffect != null)
                onEffect(effect, curStatus);
        }
    }

    public bool IsUnderEffect(PlayerEffectType effect)
    {
        foreach (var e in current)
        {
            if (e.type == effect)
                return true;
        }

        return false;
    }

    public int CountEffect(PlayerEffectType effect)
    {
        var c = 0;

        foreach (var e in current)
            if (e.type == effect)
                ++c;

        return c;
    }
}

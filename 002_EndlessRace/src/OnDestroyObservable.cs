/*
 * Notifies chosen observers when its game object is destroyed. DestroyEvent wraps a plain Action
 * event and fires it only when something is subscribed. In OnDestroy, OnDestroyObservable builds a
 * fresh DestroyEvent, subscribes each observer from the inspector list, and raises it once,
 * calling observers in list order.
 */
using UnityEngine;

public class DestroyEvent
{
	public event System.Action DestroyEventHandler;
    public void OnDestroyEvent()
    {
        if(DestroyEventHandler != null)
        {
            DestroyEventHandler();
        }
    }
}

/// <summary>
/// On destroy observable.
/// Attach this script to prefab to make behaviour destroy notifier.
/// In editor you can drop into the list "Observers" any gameobject with script, extended from OnDestroyObserver.
/// When this game objects is destroyed with this script attached to it, all observers within list will be notified.
/// </summary>
public class OnDestroyObservable : MonoBehaviour 
{
    
	void OnDestroy()
    {
        DestroyEvent observersDestroyEvent = new DestroyEvent();
        foreach (OnDestroyObserver obs in Observers) {
            observersDestroyEvent.DestroyEventHandler += obs.OnDestroyObservable;
        }
        observersDestroyEvent.OnDestroyEvent();
    }

	public OnDestroyObserver[] Observers;
}

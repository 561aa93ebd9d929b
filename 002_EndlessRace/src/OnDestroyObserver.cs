/*
 * Base for behaviours that OnDestroyObservable calls once the object they observe is destroyed.
 */
using UnityEngine;

/// <summary>
/// On destroy observer.
/// Behaviours extended from this class receives events from OnDestroyObservable behaviour.
/// </summary>
public abstract class OnDestroyObserver : MonoBehaviour
{
	public abstract void OnDestroyObservable();
}

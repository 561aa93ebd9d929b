/*
 * An abstract component base whose subclasses take a time step through OnPauseUpdate.
 */
using UnityEngine;

	public abstract class IPauseSubscriber : MonoBehaviour {
		public abstract void OnPauseUpdate (float dt);
	}

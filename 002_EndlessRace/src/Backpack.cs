/*
 * Tracks items registered for magnet pickup and, each frame, checks whether each item has crossed
 * a point ahead of the player car. When magnet is on and the item's OnMagnet accepts, the item is
 * animated toward the car and, once the animation ends, its OnReadyToDestroy is called. Items must
 * be registered through RegisterItem before Update can see them. Put only forwards the item to
 * onItem subscribers and does nothing if there are none.
 */
using UnityEngine;

using System.Collections.Generic;

	public class Backpack : MonoBehaviour {
		public delegate void OnItem (ItemBase item);
		public event OnItem onItem;

		public bool magnet;

		public ProgressiveCoefficient yellowCoef;
		public ProgressiveCoefficient redCoef;

// - Public

		public void Put (ItemBase item) {
			if (onItem != null) {
				onItem(item);
			}
		}

		/// <summary>
		/// UpdatePos is called here so that dpos already holds the item's current offset before the
		/// first Update compares against it.
		/// </summary>
		public void RegisterItem (ItemBase item) {
			ActiveItem ai = new ActiveItem();
			ai.item = item;
			ai.transform = item.transform;
			ai.UpdatePos();
			activeItems.Add(ai);
		}

		public void UnRegisterItem (ItemBase item) {
			for (int i = 0; i < activeItems.Count; i ++) {
				if (activeItems[i].item == item) {
					activeItems.RemoveAt(i);
					break;
				}
			}
		}


// - Private

		private List<ActiveItem> activeItems = new List<ActiveItem>();
		private List<ActiveItem> animatedItems = new List<ActiveItem>();

		private void Update () {
			// Only items whose offset changed sign this frame are handed to the magnet, so each
			// crossing is checked once rather than every frame.
			for (int i = activeItems.Count - 1; i > -1; i--) {
				if (activeItems[i].UpdatePos()) {				
					if (magnet && activeItems[i].item.OnMagnet()) {
						activeItems[i].InitAnimation();
						animatedItems.Add(activeItems[i]);
					}
				}
			}
		
			// Iterates backwards so RemoveAt does not shift entries that are still to be visited.
			for (int i = animatedItems.Count - 1; i > -1; i--) {
				if (animatedItems[i].UpdateAnimation()) {
					animatedItems[i].item.OnReadyToDestroy();
					animatedItems.RemoveAt(i);
				}
			}
		}

		private class ActiveItem {
			public ItemBase item;
			public Transform transform;
		
			public float offset = 50f;

			float dpos;

			// animation
			Vector3 posStart = Vector3.zero;
			float timeStart = 0f;
			float timeDuration = 1f;

			public bool UpdatePos () {
				// While an animation runs, timeStart is above zero, so the item reports no
				// crossing and cannot be added to animatedItems a second time.
				if (timeStart > 0f) return false;

				float lastDpos = dpos;
				// The check point lies ahead of the car by a distance lerped on speed, e.g. speed
				// 50 gives Lerp(10, 125, 0.5) = 67.5 units. dpos is that point's z minus the
				// item's z, so it changes sign when the point passes the item.
				dpos = PlayerCar.currentTransform.position.z + Mathf.Lerp(10f, 125f, Mathf.Clamp01(PlayerCar.current.speed / 100f)) - transform.position.z;
                return lastDpos * dpos < 0f;
			}

			public void InitAnimation () {
				posStart = transform.position;
				timeStart = Time.time;
			}

			/// <summary>
			/// Returns true when no animation is running or when it has just finished. Each frame
			/// the item eases from posStart toward the car's current position, so the target
			/// follows the moving car.
			/// </summary>
			public bool UpdateAnimation () {
				bool done = true;
				if (timeStart > 0f) {
                    float curTime = Time.time - timeStart;

					transform.position = Tween.Apply(Tween.QuadEaseIn, curTime, posStart, PlayerCar.currentTransform.position - posStart, timeDuration);
					if (done = (curTime >= timeDuration)) {
						timeStart = 0f;
					}
				}

				return done;
			}
		}
	}

/*
 * Keeps one instance alive across scene loads that records the screen orientation at startup. It
 * then re-reads the current orientation every updateTimeout seconds, and sets xFactor to 1 on each
 * pass.
 */
using System.Collections;
using UnityEngine;

public class AccelerometerController : MonoBehaviour {
  public float updateTimeout = 1.5f;

  // Singleton instance.
  public static AccelerometerController instance { get; private set; }
   public ScreenOrientation currentOrientation { get; private set; }
   public ScreenOrientation startupOrientation { get; private set; }
   public float xFactor { get; private set; }

  void Awake() {
    if (instance != null)
    {
		// A later copy destroys its whole game object, so the first instance stays the only one.
		Destroy(gameObject);
      return;
    }

    instance = this;
    DontDestroyOnLoad(gameObject);
    startupOrientation = Screen.orientation;
    StartCoroutine(WatchOrientation());
  }

  IEnumerator WatchOrientation() {
    while (true) {
      currentOrientation = Screen.orientation;
      xFactor = 1.0f;

      yield return new WaitForSeconds(updateTimeout);
    }
  }
}

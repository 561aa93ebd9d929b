/*
 * Writes the race time from EndGameArgs into the attached label as minutes and two-digit seconds.
 */
using UnityEngine;

public class CompTime : MonoBehaviour {

	void Start () {
        // The int cast drops fractions of a second; 125.7 seconds shows as 2:05.
        System.TimeSpan t = new System.TimeSpan(0, 0, (int)EndGameArgs.currentArgs.time);
        var label = gameObject.GetComponent<UILabel>();
        label.text = string.Format("{0:0}:{1:00}", t.Minutes, t.Seconds);
	}
}

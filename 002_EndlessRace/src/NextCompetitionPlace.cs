/*
 * Fills one place row for the next competition with its reward and a time shown as minutes and
 * two-digit seconds.
 */
using UnityEngine;

public class NextCompetitionPlace : MonoBehaviour {
    public UILabel reward;
    public UILabel time;

    public void Set(int rewardValue, int timeValue) {
        if (reward != null) {
            reward.text = rewardValue.ToString();
        }
        if (time != null) {
            // 90 seconds gives 1:30; the hours part isn't shown, so 3600 seconds gives 0:00.
            var t = new System.TimeSpan(0, 0, timeValue);
            time.text = string.Format("{0}:{1:D2}", t.Minutes, t.Seconds);
        }
    }
}

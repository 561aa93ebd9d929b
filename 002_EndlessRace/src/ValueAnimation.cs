/*
 * Sets up a counting value for one end-screen label. Awake caches the UILabel, and Start chooses
 * delta, plus startValue for TotalEarned, from EndGameArgs according to type. The script only
 * fills in these values and has no Update of its own.
 */
using UnityEngine;

public class ValueAnimation : MonoBehaviour {
    public enum Type {
        Unknown,
        Points,
        PointsCash,
        BonusCash,
        AchievementsCash,
        Total,
        TotalEarned,
        CompetitionCash,
        QuestCash
    };

    /// <summary>
    /// Unknown, and any type not listed in Start, leaves the inspector values unchanged, with delta
    /// at 100.
    /// </summary>
    public Type type = Type.Unknown;
    public int startValue = 0;
    [HideInInspector]
    public float startTime;
    public float duration = 1.0f;
    public float overlap = 0.5f;
    [HideInInspector]
    public int delta = 100;
    [HideInInspector]
    public UILabel label;
    
    private void Awake() {
        // Fetched in Awake so label is set before any Start in the scene reads it.
        label = gameObject.GetComponent<UILabel>();
    }

    void Start() {
        switch (type) {
            case Type.Points:
                delta = EndGameArgs.currentArgs.totalPoints;
                break;
            case Type.PointsCash:
                delta = EndGameArgs.currentArgs.pointsCash;
                break;
            case Type.BonusCash:
                delta = EndGameArgs.currentArgs.bonusCash;
                break;
            case Type.AchievementsCash:
                delta = EndGameArgs.currentArgs.achievementsCash;
                break;
            case Type.Total:
                delta = EndGameArgs.currentArgs.totalCash;
                break;
            case Type.TotalEarned:
                startValue = EndGameArgs.currentArgs.totalCash;
                // Counts from the old total to the new one: with totalCash 500 and totalCashEarned
                // 800, startValue is 500 and delta is 300.
                delta = EndGameArgs.currentArgs.totalCashEarned - EndGameArgs.currentArgs.totalCash;
                break;
            case Type.CompetitionCash:
                delta = EndGameArgs.currentArgs.reward;
                break;
            case Type.QuestCash:
                delta = EndGameArgs.currentArgs.questCash;
                break;
        }
    }
}

/*
 * Looks up achievement rewards: GetReward returns the Reward of the first PlayerAchievement whose
 * Key matches, or 0 when none matches; both table setup hooks do nothing.
 */
using EndlessRace;

public class EndPlayerAchievementModel : SqliteDataAccessModel {
    public override void InitTable() {}
    public override void DropIndex() {}

    public int GetReward(string key) {
        PlayerAchievement ach = QueryFirstRecordByColumnValue<PlayerAchievement>("Key", key);
        if (ach == null) { return 0; }
        return ach.Reward;
    }
}

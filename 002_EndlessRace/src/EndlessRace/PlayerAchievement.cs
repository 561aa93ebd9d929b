/*
 * SimpleSQL row types. PlayerAchievement stores an achievement's key, type, progress count, target
 * and reward. SumCountRow is a plain holder for two integers named Count and Sum.
 */
using SimpleSQL;
using UnityEngine;

namespace EndlessRace
{
    public class PlayerAchievement
    {
        [PrimaryKey, AutoIncrement] public int Id { get; set; }
        /// <summary>
        /// Key and Type are length-limited and indexed.
        /// </summary>
        [MaxLength(60), NotNull, Indexed] public string Key { get; set; }
        [MaxLength(15), NotNull, Indexed] public string Type { get; set; }
        [NotNull] public int Count { get; set; }
        [NotNull] public int MaxCount { get; set; }
        [NotNull] public int Reward { get; set; }

        public bool IsAchieved()
        {
            // A MaxCount of 0 or less counts as achieved at once.
            return this.Count >= this.MaxCount;
        }

        public override string ToString()
        {
            return string.Format("Id: {0} Key: {1} Count: {2} Type: {3} MaxCount: {4}", Id, Key, Count, Type, MaxCount);
        }
    }

    public class SumCountRow
    {
        /// <summary>
        /// Keeps an explicit parameterless constructor.
        /// </summary>
        public SumCountRow()
        {
        }

        public int Count { get; set; }

        public int Sum { get; set; }
    }
}

/*
 * Builds a data-bound table of quest rows for the game UI and keeps it current from QuestManager
 * events. The constructor finds the scene's QuestManager and subscribes to its quest-added and
 * quest-accomplished events. Each added quest gets a row, plus subscriptions chosen by its quest
 * type that feed progress figures into that row. Every later update finds the row again by quest
 * index.
 */
namespace EndlessRace.Contexts
{
    using EZData;
    using EndlessRace.Game.GUI;

    public class QuestsGameContext : Context
    {
        /// <summary>
        /// Found with FindObjectOfType in the constructor, so a QuestManager must already be in the
        /// scene when this context is created.
        /// </summary>
        private readonly QuestManager questManager;

        public QuestsGameContext(RootGame root)
        {
            _root = root;

            Table.Clear();

            this.questManager = UnityEngine.Object.FindObjectOfType(typeof(QuestManager)) as QuestManager;
            this.questManager.OnQuestAddEvent += this.OnQuestAdd;
            this.questManager.OnQuestAccomplishedEvent += this.OnQuestAccomplishedEvent;
        }

        readonly EndlessRace.Game.GUI.RootGame _root;

        readonly Property<int> _privateLevelProperty = new Property<int>();

        public Property<int> LevelProperty
        {
            get { return _privateLevelProperty; }
        }

        readonly Collection<QuestsTableItem> _privateTable = new Collection<QuestsTableItem>(false);

        public Collection<QuestsTableItem> Table
        {
            get { return _privateTable; }
        }

        #region EventHandlers

        /// <summary>
        /// Marks the row Accomplished; a later Suceeded state on the same row then sets its
        /// IsShowOnReset flag.
        /// </summary>
        private void OnQuestAccomplishedEvent(QuestBase q)
        {
            this.UpdateQuestTableItemState(q.index, QuestBase.States.Accomplished);
        }

        /// <summary>
        /// Wires the quest's own events by type, then adds a row whose visibility flags choose
        /// which progress fields the UI shows.
        /// </summary>
        private void OnQuestAdd(QuestBase q)
        {
            q.onStateUpdate += this.OnQuestUpdate;

            if (q is QuestCash)
            {
                var qc = q as QuestCash;
                qc.onQuestCash += this.OnQuestCash;
            }

            // Record which distance or speed handler got wired, so the row's visibility flags
            // match the events it will receive.
            var sdQuestConverted = false;
            bool rdQuestConverted = false;
            if (q is QuestSpeedDistance)
            {
                var qsd = q as QuestSpeedDistance;
                // One quest can set both flags if it reports both distance and speed.
                if (qsd.IsDistance())
                {
                    qsd.onRemainQuestDistance += this.OnRemainQuestDistance;
                    rdQuestConverted = true;
                }

                if (qsd.IsSpeed())
                {
                    sdQuestConverted = true;
                    qsd.onTargetQuestSpeed += this.OnTargetQuestSpeed;
                }
            }

            // Count-mode bonus quests report bonus counts; the other bonus mode reports remaining
            // distance, which also hides the bonus fields.
            if (q is QuestBonus)
            {
                var qb = q as QuestBonus;
                if (qb.IsCount())
                {
                    qb.onQuestBonus += this.OnQuestBonus;
                }
                else
                {
                    qb.onRemainQuestDistance += this.OnRemainQuestDistance;
                    rdQuestConverted = true;
                }
            }

            if (q is QuestNearMisses)
            {
                var qnm = q as QuestNearMisses;
                qnm.onQuestNearMisses += this.OnQuestNearMisses;
            }

            // QuestName and Description are formatted strings: manager level 0 and quest index 2
            // give LN1_3 and LSD1_3.
            var level = this.questManager.level + 1;

            this.Table.Add(new QuestsTableItem
                               {
                                   Id = q.index,
                                   QuestName = string.Format("LN{0}_{1}", level, q.index + 1),
                                   Description = string.Format("LSD{0}_{1}", level, q.index + 1),
                                   State = (int)q.State,
                                   IsTargetMoneyVisible = q is QuestCash,
                                   IsRemainDistanceVisible = rdQuestConverted,
                                   IsTargetBonusVisible = !rdQuestConverted && q is QuestBonus,
                                   IsTargetNearMissesVisible = q is QuestNearMisses,
                                   IsTargetSpeedVisible = sdQuestConverted
                               });
        }

        /// <summary>
        /// Copies whatever state the quest reports into its row, through the same
        /// Accomplished-to-Suceeded check.
        /// </summary>
        private void OnQuestUpdate(QuestBase q)
        {
            this.UpdateQuestTableItemState(q.index, q.State);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Unknown indices are ignored. IsShowOnReset is set only on the Accomplished-to-Suceeded
        /// transition and is never cleared here.
        /// </summary>
        private void UpdateQuestTableItemState(int index, QuestBase.States state)
        {
            var item = this.GetItemById(index);
            if (item != null)
            {
                if (item.State == (int)QuestBase.States.Accomplished && state == QuestBase.States.Suceeded)
                {
                    item.IsShowOnReset = true;
                }

                item.State = (int)state;
            }
        }

        private void OnQuestCash(int index, int current, int target)
        {
            var item = this.GetItemById(index);
            if (item != null)
            {
                item.CurrentMoney = current;
                item.TargetMoney = target;
            }
        }

        /// <summary>
        /// Stores the distance as the string UnitsConverter returns, together with the unit name it
        /// gives back.
        /// </summary>
        private void OnRemainQuestDistance(int index, float distance)
        {
            var item = this.GetItemById(index);
            if (item != null)
            {
                string unit;
                item.RemainDistance = UnitsConverter.instance.LocalizeDistance(distance, out unit);
                item.DistanceUnits = unit;
            }
        }

        /// <summary>
        /// Both speeds are converted with the same call, and the unit returned for the target is
        /// the one stored.
        /// </summary>
        private void OnTargetQuestSpeed(int index, float current, float target)
        {
            var item = this.GetItemById(index);
            if (item != null)
            {
                string unit;
                item.CurrentSpeed = UnitsConverter.instance.LocalizeSpeed(current, out unit);
                item.TargetSpeed = UnitsConverter.instance.LocalizeSpeed(target, out unit);
                item.SpeedUnits = unit;
            }
        }

        private void OnQuestBonus(int index, int current, int target)
        {
            var item = this.GetItemById(index);
            if (item != null)
            {
                item.CurrentBonusCount = current;
                item.TargetBonusCount = target;
            }
        }

        private void OnQuestNearMisses(int index, int current, int target)
        {
            var item = GetItemById(index);
            if (item != null)
            {
                item.CurrentNearMisses = current;
                item.TargetNearMisses = target;
            }
        }

        /// <summary>
        /// Linear scan by quest index that returns the first matching row, or null when the quest
        /// has no row.
        /// </summary>
        private QuestsTableItem GetItemById(int index)
        {
            foreach (var item in this.Table.Items)
            {
                if (item.Id == index)
                {
                    return item;
                }
            }

            return null;
        }

        #endregion
    }
}

/*
 * Backs the garage's list of competitions: Show hides the garage widgets, refreshes quest state
 * and rebuilds the table, and Hide puts those widgets back. Each row's unlocked state, quest ticks
 * and place flags come from the quest model's current level and the competition record. Selecting
 * an unlocked row opens the single-competition view and hides the table without restoring the
 * garage widgets, since that view shows the table again when it closes. While visible, a units
 * change rebuilds the quest description texts.
 */
using EZData;
using EndlessRace.Garage.GUI;


namespace EndlessRace.Contexts
{
    
    public class CompetitionTableContext : BaseVisibilityContext
    {
        protected RootGarage _root;

        private readonly Collection<CompetitionItem> _privateTable = new Collection<CompetitionItem>();
        public Collection<CompetitionItem> Table
        {
            get { return _privateTable; }
        }

        public CompetitionTableContext(RootGarage root)
        {
            _root = root;
            Table.OnSelectionChange += OnSelectionChange;
            UnitsConverter.instance.onUnitsUpdate += OnUnitsUpdate;
        }

        public void OnSelectionChange()
        {
            // Ignores a cleared selection or a missing root.
            if (Table.SelectedItem != null && _root != null)
            {
                if (Table.SelectedItem.IsActive)
                {
                    _root.CompetitionUI.LoadCompetition(Table.SelectedItem.Id);
                    _root.CompetitionUI.Show();
                    // base.Hide skips this class's Hide override, so the garage widgets stay
                    // hidden while the detail view is up.
                    base.Hide();
                }
                else if (Table.SelectedItem.IsQuestInfoActive)
                {
                    // When the undone quest count equals the undone garage quest count, a dialog
                    // is shown instead of the quest screen, and the table stays open.
                    if (_root.ModelQuests.CountUndone() == _root.ModelQuests.UndoneGarageQuestsCount())
                    {
                        _root.InfoDialogUI.Show("Complete all garage quests", string.Empty);
                    }
                    else
                    {
                        _root.QuestsUI.Show();
                        base.Hide();
                    }
                }
            }
        }

        public override void Show()
        {
            _root.PlayerCarUI.IsCarsTableVisible = false;
            _root.ActionButtonsUI.Hide();
            _root.PlayerCarUI.HideArrows();
            _root.PlayerCarUI.IsCharBarVisible = false;
            // Runs before the table is built, so the rows read the quest state this check leaves
            // behind.
            _root.ModelQuests.CheckGarageQuestsCompleteness();
            _root.achStatsSetsMenuUI.Hide();
            LoadDataToCompetitionUITable();
            base.Show();
        }

        public override void Hide()
        {
            // Acts only if the table was visible, so a Hide on a closed table neither brings the
            // garage widgets back nor runs OnHideCallback.
            if (IsVisible)
            {
                _root.PlayerCarUI.IsCarsTableVisible = true;
                _root.ActionButtonsUI.Show();
                _root.PlayerCarUI.ShowArrows();
                _root.PlayerCarUI.IsCharBarVisible = true;
                _root.achStatsSetsMenuUI.Show();
                base.Hide();   
            }
        }

        private void LoadDataToCompetitionUITable()
        {   
            Table.Clear();
            // Stub rows are placed at both ends of the list, around the real competitions.
            Table.Add(new CompetitionItem{ IsStub = true });
           
            var list = _root.ModelCompetition.QueryAll<Competition>();
            foreach (var competitionRow in list)
            {
                // Rows below the quest level are unlocked, and the row at the level unlocks only
                // once all its quests are done. With QuestLevel 3, rows 1 and 2 are open, row 3
                // opens after IsAllDone, and row 4 and up stay locked.
                var isActive = competitionRow.Id < _root.ModelQuests.QuestLevel;
                if(!isActive) isActive |= _root.ModelQuests.IsAllDone() && competitionRow.Id == _root.ModelQuests.QuestLevel;

                var QuestLevel = _root.ModelQuests.QuestLevel;

                var isQuest1Passed = false;
                var isQuest2Passed = false;
                var isQuest3Passed = false;
                var isQuest4Passed = false;
                var countQuestsDone = 0;

                // Earlier rows count as fully passed with 4 done. The current row asks the quest
                // model about each quest. Later rows keep every flag false and zero done.
                if (competitionRow.Id < QuestLevel)
                {
                    isQuest1Passed = isQuest2Passed = isQuest3Passed = isQuest4Passed = true;
                    countQuestsDone = 4;
                }
                else if (competitionRow.Id == QuestLevel)
                {
                    isQuest1Passed = _root.ModelQuests.Check(1);
                    isQuest2Passed = _root.ModelQuests.Check(2);
                    isQuest3Passed = _root.ModelQuests.Check(3);
                    isQuest4Passed = _root.ModelQuests.Check(4);
                    countQuestsDone = _root.ModelQuests.CountDone();
                }
                
                // Checked in the order first, second, third, stopping at the first hit, so at most
                // one place flag is true per row.
                var isFirstPlace = competitionRow.IsFirstPlace();
                var isSecondPlace = false;
                var isThirdPlace = false;
                
                if(!isFirstPlace)
                {
                    isSecondPlace = competitionRow.IsSecondPlace();
                    if (!isSecondPlace)
                        isThirdPlace = competitionRow.IsThirdPlace();
                }
                
                // IsQuestInfoActive covers the current and earlier rows, and IsCurrentStory only
                // the row at the quest level. Quest description keys are built from the id, so id
                // 3 gives LSD3_1 to LSD3_4.
                Table.Add(new CompetitionItem
                {
                    Id = competitionRow.Id,
                    Title = competitionRow.Title,
                    Description = competitionRow.Description,
                    IsActive = isActive,
                    IsQuest1Passed = isQuest1Passed,
                    IsQuest2Passed = isQuest2Passed,
                    IsQuest3Passed = isQuest3Passed,
                    IsQuest4Passed = isQuest4Passed,
                    TotalQuests = _root.ModelQuests.MaxQuests,
                    DoneQuests = countQuestsDone,
                    IsQuestInfoActive = competitionRow.Id <= QuestLevel,
                    IsCurrentStory = competitionRow.Id == QuestLevel,
                    Quest1Description = UnitsConverter.instance.LocalizeKey("LSD" + competitionRow.Id + "_1"),
                    Quest2Description = UnitsConverter.instance.LocalizeKey("LSD" + competitionRow.Id + "_2"),
                    Quest3Description = UnitsConverter.instance.LocalizeKey("LSD" + competitionRow.Id + "_3"),
                    Quest4Description = UnitsConverter.instance.LocalizeKey("LSD" + competitionRow.Id + "_4"),
                    IsFirstPlace = isFirstPlace,
                    IsSecondPlace = isSecondPlace,
                    IsThirdPlace = isThirdPlace
                });
            }
           
            Table.Add(new CompetitionItem{ IsStub = true });
        }

        private void OnUnitsUpdate()
        {
            // Only while visible: every row, stubs included, gets its four quest descriptions
            // rebuilt from its Id.
            if(IsActive)
            {
                for (var i = 0; i < Table.Count; i++)
                {
                    var item = Table.GetItem(i);
                    item.Quest1Description = UnitsConverter.instance.LocalizeKey("LSD" + item.Id + "_1");
                    item.Quest2Description = UnitsConverter.instance.LocalizeKey("LSD" + item.Id + "_2");
                    item.Quest3Description = UnitsConverter.instance.LocalizeKey("LSD" + item.Id + "_3");
                    item.Quest4Description = UnitsConverter.instance.LocalizeKey("LSD" + item.Id + "_4");
                }
            }
        }
    }
    

}

/*
 * Backs the story-mode quest panel for the player's current quest level. The constructor wires it
 * to the quest model, the units converter and the settings language event. Through these, the
 * level label and progress bar refresh on quest completion and on language changes, and the quest
 * descriptions refresh on unit changes. Show fills four fixed quest slots with localized names,
 * unit-aware descriptions and done or not-done colors. OnRace fires OnRaceQuest and loads the game
 * scene for that level.
 */
using EndlessRace.Common;
using EndlessRace.Garage.GUI;
using EZData;
using UnityEngine;

namespace EndlessRace.Contexts
{
    public class QuestsContext : BaseVisibilityContext
    {
        /// <summary>
        /// Subscribers receive the current quest level and the selected car name just before the
        /// race scene loads.
        /// </summary>
        public delegate void OnRaceQuestDelegate(int questId, string carName);
        public event OnRaceQuestDelegate OnRaceQuest;

        private readonly RootGarage _root;

        public QuestsContext(RootGarage root)
        {
            _root = root;

            // The level text is set here first; UpdateLevelProgress below sets it again along with
            // the progress.
            LocalizeLevel();

            // Plain assignment, so this replaces any handler the quest model already had rather
            // than adding to it.
            _root.ModelQuests.OnQuestDone = UpdateLevelProgress;

            // Computes the starting progress before any quest event arrives.
            UpdateLevelProgress(0);

            // Unit changes refresh descriptions only while the panel is visible; language changes
            // rebuild the level label.
            UnitsConverter.instance.onUnitsUpdate+=OnUnitsUpdate;
            root.SettingsUI.OnLanguageChanged +=LocalizeLevel;
        }

        /// <summary>
        /// Progress for the bar; UpdateLevelProgress sets it in 0.2 steps, from 0 with no quest
        /// done up to 0.8 with all four.
        /// </summary>
        private readonly Property<float> _privateLevelProgressFactorProperty = new Property<float>();
        public Property<float> LevelProgressFactorProperty {get{return _privateLevelProgressFactorProperty;}}

        /// <summary>
        /// 0 to 1
        /// </summary>
        public float LevelProgressFactor {get{return LevelProgressFactorProperty.GetValue();} set{LevelProgressFactorProperty.SetValue(value);}}

        /// <summary>
        /// Label made of the localized word for level, a space and QuestLevel.
        /// </summary>
        private readonly Property<string> _privateLevelProperty = new Property<string>();
        public Property<string> LevelProperty {get{return _privateLevelProperty;}}
        public string Level {get{return LevelProperty.GetValue();} set{LevelProperty.SetValue(value);}}

        #region quests



        /// <summary>
        /// Four fixed quest slots; Show fills slot n from the keys for quest n of the current
        /// level.
        /// </summary>
        private readonly Property<string> _privateQuest1NameProperty = new Property<string>();
        public Property<string> Quest1NameProperty {get{return _privateQuest1NameProperty;}}
        public string Quest1Name {get{return Quest1NameProperty.GetValue();} set{Quest1NameProperty.SetValue(value);}}

        private readonly Property<string> _privateQuest2NameProperty = new Property<string>();
        public Property<string> Quest2NameProperty {get{return _privateQuest2NameProperty;}}
        public string Quest2Name {get{return Quest2NameProperty.GetValue();} set{Quest2NameProperty.SetValue(value);}}

        private readonly Property<string> _privateQuest3NameProperty = new Property<string>();
        public Property<string> Quest3NameProperty {get{return _privateQuest3NameProperty;}}
        public string Quest3Name {get{return Quest3NameProperty.GetValue();} set{Quest3NameProperty.SetValue(value);}}

        private readonly Property<string> _privateQuest4NameProperty = new Property<string>();
        public Property<string> Quest4NameProperty {get{return _privateQuest4NameProperty;}}
        public string Quest4Name {get{return Quest4NameProperty.GetValue();} set{Quest4NameProperty.SetValue(value);}}


        private readonly Property<string> _privateQuest1DescriptionProperty = new Property<string>();
        public Property<string> Quest1DescriptionProperty {get{return _privateQuest1DescriptionProperty;}}
        public string Quest1Description {get{return Quest1DescriptionProperty.GetValue();} set{Quest1DescriptionProperty.SetValue(value);}}

        private readonly Property<string> _privateQuest2DescriptionProperty = new Property<string>();
        public Property<string> Quest2DescriptionProperty {get{return _privateQuest2DescriptionProperty;}}
        public string Quest2Description {get{return Quest2DescriptionProperty.GetValue();} set{Quest2DescriptionProperty.SetValue(value);}}

        private readonly Property<string> _privateQuest3DescriptionProperty = new Property<string>();
        public Property<string> Quest3DescriptionProperty {get{return _privateQuest3DescriptionProperty;}}
        public string Quest3Description {get{return Quest3DescriptionProperty.GetValue();} set{Quest3DescriptionProperty.SetValue(value);}}

        private readonly Property<string> _privateQuest4DescriptionProperty = new Property<string>();
        public Property<string> Quest4DescriptionProperty {get{return _privateQuest4DescriptionProperty;}}
        public string Quest4Description {get{return Quest4DescriptionProperty.GetValue();} set{Quest4DescriptionProperty.SetValue(value);}}

        /// <summary>
        /// Green once the matching quest checks as done, white otherwise, set in Show.
        /// </summary>
        private readonly Property<Color> _privateQuest1ColorProperty = new Property<Color>();
        public Property<Color> Quest1ColorProperty {get{return _privateQuest1ColorProperty;}}
        public Color Quest1Color {get{return Quest1ColorProperty.GetValue();} set{Quest1ColorProperty.SetValue(value);}}

        private readonly Property<Color> _privateQuest2ColorProperty = new Property<Color>();
        public Property<Color> Quest2ColorProperty {get{return _privateQuest2ColorProperty;}}
        public Color Quest2Color {get{return Quest2ColorProperty.GetValue();} set{Quest2ColorProperty.SetValue(value);}}

        private readonly Property<Color> _privateQuest3ColorProperty = new Property<Color>();
        public Property<Color> Quest3ColorProperty {get{return _privateQuest3ColorProperty;}}
        public Color Quest3Color {get{return Quest3ColorProperty.GetValue();} set{Quest3ColorProperty.SetValue(value);}}

        private readonly Property<Color> _privateQuest4ColorProperty = new Property<Color>();
        public Property<Color> Quest4ColorProperty {get{return _privateQuest4ColorProperty;}}
        public Color Quest4Color {get{return Quest4ColorProperty.GetValue();} set{Quest4ColorProperty.SetValue(value);}}
        #endregion quests


        #region common stuff

        private void LocalizeLevel()
        {
            // With QuestLevel 3 this gives the localized "level" text followed by " 3".
            Level = Localization.Localize("level") + " " + _root.ModelQuests.QuestLevel;
        }

        private void UpdateLevelProgress(int questNum)
        {
            // Recomputed from zero on each call, so repeated completion events cannot push the
            // value past the four-quest total; two finished quests give 0.4.
            LevelProgressFactor = 0;
            if (_root.ModelQuests.Check(1)) LevelProgressFactor +=0.2f;
            if (_root.ModelQuests.Check(2)) LevelProgressFactor +=0.2f;
            if (_root.ModelQuests.Check(3)) LevelProgressFactor +=0.2f;
            if (_root.ModelQuests.Check(4)) LevelProgressFactor +=0.2f;

            // The label is rebuilt too, so it follows QuestLevel after any quest result.
            LocalizeLevel();
        }


        public void OnRace()
        {
            // Fired before the scene load, so listeners see the level and car that start the race.
            if(OnRaceQuest != null)
                OnRaceQuest.Invoke(_root.ModelQuests.QuestLevel,_root.PlayerCarUI.SelectedCarName);

            // Story mode takes a zero-based level, so QuestLevel 1 is passed as 0.
            GameSceneArgs.Instance.Set(new GameSceneArgs.Values(GameSceneArgs.RaceModes.Story, _root.ModelQuests.QuestLevel-1, false));
            LoadingController.LoadLevel("GameScene",false);
        }
        #endregion

        public override void Show()
        {
            var level = _root.ModelQuests.QuestLevel;
            // Keys follow the LN{level}_{n} pattern, so level 2 reads LN2_1 to LN2_4; descriptions
            // use LSD keys through the units converter so their text follows the chosen units.
            Quest1Name = Localization.Localize("LN" + level+"_1");
            Quest2Name = Localization.Localize("LN"+level+"_2");
            Quest3Name = Localization.Localize("LN"+level+"_3");
            Quest4Name =  Localization.Localize("LN"+level+"_4");

            Quest1Description = 
                UnitsConverter.instance.LocalizeKey("LSD"+level+"_1");
            Quest2Description = UnitsConverter.instance.LocalizeKey("LSD"+level+"_2");
            Quest3Description = UnitsConverter.instance.LocalizeKey("LSD"+level+"_3");
            Quest4Description = UnitsConverter.instance.LocalizeKey("LSD"+level+"_4");

            // Completed quests are drawn in a light green, others in white.
            var green = new Color(0.612f,1f, 0f);
            var white = new Color(1f, 1f, 1f);
            Quest1Color = _root.ModelQuests.Check(1)?green:white;
            Quest2Color = _root.ModelQuests.Check(2)?green:white;
            Quest3Color = _root.ModelQuests.Check(3)?green:white;
            Quest4Color = _root.ModelQuests.Check(4)?green:white;

            LocalizeLevel();
            base.Show();
        }

        public override void Hide()
        {
            // The competition table is shown as this panel closes, so leaving quests returns to
            // it.
            _root.CompetitionTableUI.Show();
            base.Hide();
        }

        private void OnUnitsUpdate()
        {
            // Hidden panels are skipped; Show rebuilds the descriptions anyway when the panel next
            // opens.
            if(IsActive)
            {
                var level = _root.ModelQuests.QuestLevel;
                Quest1Description = 
                    UnitsConverter.instance.LocalizeKey("LSD"+level+"_1");
                Quest2Description = UnitsConverter.instance.LocalizeKey("LSD"+level+"_2");
                Quest3Description = UnitsConverter.instance.LocalizeKey("LSD"+level+"_3");
                Quest4Description = UnitsConverter.instance.LocalizeKey("LSD"+level+"_4");
            }
        }
    }
}

/*
 * Backs the detail view of a single competition: LoadCompetition reads one row from the garage's
 * competition model by id and fills the bindable title, descriptions, rewards, target times and
 * sprite. The view is opened from the competition table, and Hide sends the player back to that
 * table. OnRace raises OnRaceCompetition, records the competition in the shared scene arguments
 * and starts loading the race scene. While the view is visible, a units change re-localizes the
 * description, which is the only field built through UnitsConverter.
 */
using EZData;
using EndlessRace.Garage.GUI;


namespace EndlessRace.Contexts
{

    public class CompetitionContext : BaseVisibilityContext
    {
        public delegate void OnRaceCompetitionDelegate(int compId, string carName);

        /// <summary>
        /// Shared garage root, used to query competition records, read the selected car name and
        /// reach the table view.
        /// </summary>
        private RootGarage _root;

        //! Garage Properties
        private readonly Property<int> _privateIdProperty = new Property<int>();
        public Property<int> IdProperty
        {
            get { return _privateIdProperty; }
        }
        public int Id
        {
            get { return IdProperty.GetValue(); }
            set { 
                // Level is derived from the id before the id is stored. For example, Id = 3 gives
                // the localized "level" text followed by " 3".
                Level = Localization.Localize("level") + " " + value.ToString(); 
                IdProperty.SetValue(value);
            }
        }

        private readonly Property<string> _privateTitleProperty = new Property<string>();
        public Property<string> TitleProperty
        {
            get { return _privateTitleProperty; }
        }
        public string Title
        {
            get { return TitleProperty.GetValue(); }
            set { TitleProperty.SetValue(value); }
        }

        private readonly Property<string> _privateDescriptionProperty = new Property<string>();
        public Property<string> DescriptionProperty
        {
            get { return _privateDescriptionProperty; }
        }
        public string Description
        {
            get { return DescriptionProperty.GetValue(); }
            set { DescriptionProperty.SetValue(value); }
        }

        private readonly Property<string> _privateShortDescriptionProperty = new Property<string>();
        public Property<string> ShortDescriptionProperty
        {
            get { return _privateShortDescriptionProperty; }
        }
        public string ShortDescription
        {
            get { return ShortDescriptionProperty.GetValue(); }
            set { ShortDescriptionProperty.SetValue(value); }
        }

        private readonly Property<string> _privateInfoTypeProperty = new Property<string>();
        public Property<string> InfoTypeProperty
        {
            get { return _privateInfoTypeProperty; }
        }
        public string InfoType
        {
            get { return InfoTypeProperty.GetValue(); }
            set { InfoTypeProperty.SetValue(value); }
        }

        private readonly Property<int> _privateP1RewardProperty = new Property<int>();
        public Property<int> P1RewardProperty
        {
            get { return _privateP1RewardProperty; }
        }
        public int P1Reward
        {
            get { return P1RewardProperty.GetValue(); }
            set { P1RewardProperty.SetValue(value); }
        }

        private readonly Property<int> _privateP2RewardProperty = new Property<int>();
        public Property<int> P2RewardProperty
        {
            get { return _privateP2RewardProperty; }
        }
        public int P2Reward
        {
            get { return P2RewardProperty.GetValue(); }
            set { P2RewardProperty.SetValue(value); }
        }

        private readonly Property<int> _privateP3RewardProperty = new Property<int>();
        public Property<int> P3RewardProperty
        {
            get { return _privateP3RewardProperty; }
        }
        public int P3Reward
        {
            get { return P3RewardProperty.GetValue(); }
            set { P3RewardProperty.SetValue(value); }
        }

        private readonly Property<string> _privateLevelProperty = new Property<string>();
        public Property<string> LevelProperty
        {
            get { return _privateLevelProperty; }
        }
        public string Level
        {
            get { return LevelProperty.GetValue(); }
            set { LevelProperty.SetValue(value); }
        }

        private readonly Property<string> _privateTime1PProperty = new Property<string>();
        public Property<string> Time1PProperty
        {
            get { return _privateTime1PProperty; }
        }
        public string Time1P
        {
            get { return Time1PProperty.GetValue(); }
            set { Time1PProperty.SetValue(value); }
        }

        private readonly Property<string> _privateTime2PProperty = new Property<string>();
        public Property<string> Time2PProperty
        {
            get { return _privateTime2PProperty; }
        }
        public string Time2P
        {
            get { return Time2PProperty.GetValue(); }
            set { Time2PProperty.SetValue(value); }
        }

        private readonly Property<string> _privateTime3PProperty = new Property<string>();
        public Property<string> Time3PProperty
        {
            get { return _privateTime3PProperty; }
        }
        public string Time3P
        {
            get { return Time3PProperty.GetValue(); }
            set { Time3PProperty.SetValue(value); }
        }

        private readonly Property<string> _privateSpriteProperty = new Property<string>();
        public Property<string> SpriteProperty
        {
            get { return _privateSpriteProperty; }
        }
        public string Sprite
        {
            get { return SpriteProperty.GetValue(); }
            set { SpriteProperty.SetValue(value); }
        }

        /// <summary>
        /// Raised by OnRace with the competition id and the selected car name, before the scene
        /// load begins.
        /// </summary>
        public event OnRaceCompetitionDelegate OnRaceCompetition;

        public CompetitionContext(RootGarage root) 
        {
            _root = root;
            // Keeps this context subscribed to units updates so the description can follow a units
            // change; the handler checks visibility itself.
            UnitsConverter.instance.onUnitsUpdate += OnUnitsUpdate;
        }

        public void OnRace() 
        {
            // Listeners run before the scene arguments are set and the level load starts.
            if (OnRaceCompetition != null)
                OnRaceCompetition(Id, _root.PlayerCarUI.SelectedCarName);
            // Stores race mode Competition and the current Id as the arguments for the scene load
            // that follows.
            GameSceneArgs.Instance.Set(new GameSceneArgs.Values(GameSceneArgs.RaceModes.Competition, Id, false) );
            LoadingController.LoadLevel("GameScene");
        }

        public override void Hide()
        {
            // The table is shown before this view hides, so closing the detail view returns to the
            // list. The table's Show also rebuilds its rows.
            _root.CompetitionTableUI.Show();
            base.Hide();
        }

        public void LoadCompetition(int id)
        {
            var rowObj = _root.ModelCompetition.QueryRecordByPrimaryKey<Competition>(id);
            // OnRace and OnUnitsUpdate both read the id back from here rather than keeping the
            // row, so it must be set on every load.
            Id = id;
            // Title is shown localized, while Sprite keeps the raw title key as the sprite name.
            Title = Localization.Localize(rowObj.Title);
            Sprite = rowObj.Title;
            // Description goes through UnitsConverter, so OnUnitsUpdate rebuilds it the same way.
            // ShortDescription is copied as stored.
            Description = UnitsConverter.instance.LocalizeKey(rowObj.Description);
            ShortDescription = rowObj.ShortDescription;
            // InfoType is converted to its string name, and that name is used as a localization
            // key.
            InfoType = Localization.Localize(rowObj.InfoType.ToString());
            P1Reward = rowObj.Reward1P;
            P2Reward = rowObj.Reward2P;
            P3Reward = rowObj.Reward3P;

            // Target times are whole seconds after the cast drops any fraction, and the text shows
            // the minutes component and two-digit seconds. For example, 95 becomes "1:35". The
            // same format applies to all three places.
            var time1p = new System.TimeSpan(0, 0, (int)rowObj.Time1P);
            Time1P = string.Format("{0}:{1:D2}", time1p.Minutes, time1p.Seconds);
            var time2p = new System.TimeSpan(0, 0, (int)rowObj.Time2P);
            Time2P = string.Format("{0}:{1:D2}", time2p.Minutes, time2p.Seconds);
            var time3p = new System.TimeSpan(0, 0, (int)rowObj.Time3P);
            Time3P = string.Format("{0}:{1:D2}", time3p.Minutes, time3p.Seconds);
        }

        /// <summary>
        /// Refreshes only while visible; a hidden view gets a fresh description the next time
        /// LoadCompetition runs. The row is queried again by the stored Id.
        /// </summary>
        private void OnUnitsUpdate()
        {
            if(IsActive)
            {
                var rowObj = _root.ModelCompetition.QueryRecordByPrimaryKey<Competition>(Id);
                Description = UnitsConverter.instance.LocalizeKey(rowObj.Description);
            }
        }
    }
    

}

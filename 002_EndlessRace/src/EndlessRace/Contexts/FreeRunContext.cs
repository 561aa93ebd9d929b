/*
 * Drives the free-ride daily quest screen in the garage. It exposes bindable properties for the
 * current quest's name, description and color, a countdown, per-day labels, rewards, border colors
 * and completion flags, plus colors for the day/night toggles. Show fills these from the
 * player-events model, hides the regular garage UI and hooks a per-second timer tick, and Hide
 * reverses both. The constructor's subscriptions keep the quest text in step with event changes
 * and unit changes. Starting a race fires OnRaceFreeRun, stores the race arguments for the game
 * scene and loads it, with the day or night choice taken from IsDay.
 */
using UnityEngine;
using EZData;
using System;
using EndlessRace;
using EndlessRace.Garage.GUI;

namespace EndlessRace.Contexts
{
    public class FreeRunContext : BaseVisibilityContext
    {
        /// <summary>
        /// Listeners receive the selected car's name and the literal string "night" or "day", as
        /// built in OnRace.
        /// </summary>
        public delegate void OnRaceFreeRunDelegate(string carName, string dayNight);
        public event OnRaceFreeRunDelegate OnRaceFreeRun;

        private readonly RootGarage _root;

        /// <summary>
        /// Each value below is a Property paired with a plain get/set wrapper. The wrapper reads
        /// and writes through GetValue and SetValue, so UI bindings on the Property see every
        /// change made through it.
        /// </summary>
        readonly Property<string> _privateQuestFreeRideNameProperty = new Property<string>();
        
        public Property<string> QuestFreeRideNameProperty
        {
            get { return _privateQuestFreeRideNameProperty; }
        }
        
        public string QuestFreeRideName
        {
            get { return QuestFreeRideNameProperty.GetValue(); }
            set { QuestFreeRideNameProperty.SetValue(value); }
        }

        readonly Property<string> _privateQuestFreeRideDescriptionProperty = new Property<string>();
        
        public Property<string> QuestFreeRideDescriptionProperty
        {
            get { return _privateQuestFreeRideDescriptionProperty; }
        }
        
        public string QuestFreeRideDescription
        {
            get { return QuestFreeRideDescriptionProperty.GetValue(); }
            set { QuestFreeRideDescriptionProperty.SetValue(value); }
        }

        /// <summary>
        /// Set to highlightColor when the current event is completed and to defaultColor otherwise,
        /// both in Show and in UpdateVisual.
        /// </summary>
        readonly Property<Color> _privateQuestFreeRideColorProperty = new Property<Color>();

        public Property<Color> QuestFreeRideColorProperty
        {
            get { return _privateQuestFreeRideColorProperty; }
        }

        public Color QuestFreeRideColor
        {
            get { return QuestFreeRideColorProperty.GetValue(); }
            set { QuestFreeRideColorProperty.SetValue(value); }
        }

        /// <summary>
        /// Countdown text in hh:mm:ss form, rewritten by UpdateTimer on each per-second tick while
        /// the screen is shown.
        /// </summary>
        readonly Property<string> _privateTimerValueProperty = new Property<string>();

        public Property<string> TimerValueProperty
        {
            get { return _privateTimerValueProperty; }
        }

        public string TimerValue
        {
            get { return TimerValueProperty.GetValue(); }
            set { TimerValueProperty.SetValue(value); }
        }

        /// <summary>
        /// Border colors for the day slots: in UpdateVisual the slot whose number equals the
        /// current event's Id gets highlightColor, and the other slots get defaultColor.
        /// </summary>
        readonly Property<Color> _privateDay1BorderColorProperty = new Property<Color>();

        public Property<Color> Day1BorderColorProperty
        {
            get { return _privateDay1BorderColorProperty; }
        }

        public Color Day1BorderColor
        {
            get { return Day1BorderColorProperty.GetValue(); }
            set { Day1BorderColorProperty.SetValue(value); }
        }

        readonly Property<Color> _privateDay2BorderColorProperty = new Property<Color>();

        public Property<Color> Day2BorderColorProperty
        {
            get { return _privateDay2BorderColorProperty; }
        }

        public Color Day2BorderColor
        {
            get { return Day2BorderColorProperty.GetValue(); }
            set { Day2BorderColorProperty.SetValue(value); }
        }

        readonly Property<Color> _privateDay3BorderColorProperty = new Property<Color>();

        public Property<Color> Day3BorderColorProperty
        {
            get { return _privateDay3BorderColorProperty; }
        }

        public Color Day3BorderColor
        {
            get { return Day3BorderColorProperty.GetValue(); }
            set { Day3BorderColorProperty.SetValue(value); }
        }

        readonly Property<Color> _privateDay4BorderColorProperty = new Property<Color>();

        public Property<Color> Day4BorderColorProperty
        {
            get { return _privateDay4BorderColorProperty; }
        }

        public Color Day4BorderColor
        {
            get { return Day4BorderColorProperty.GetValue(); }
            set { Day4BorderColorProperty.SetValue(value); }
        }

        readonly Property<Color> _privateDay5BorderColorProperty = new Property<Color>();

        public Property<Color> Day5BorderColorProperty
        {
            get { return _privateDay5BorderColorProperty; }
        }

        public Color Day5BorderColor
        {
            get { return Day5BorderColorProperty.GetValue(); }
            set { Day5BorderColorProperty.SetValue(value); }
        }

        /// <summary>
        /// Day labels: the current day's slot reads the localized "TODAY", and each other slot
        /// reads the localized "DAY" followed by its number, e.g. "DAY 3".
        /// </summary>
        readonly Property<string> _privateLabelDay1Property = new Property<string>();

        public Property<string> LabelDay1Property
        {
            get { return _privateLabelDay1Property; }
        }

        public string LabelDay1
        {
            get { return LabelDay1Property.GetValue(); }
            set { LabelDay1Property.SetValue(value); }
        }

        readonly Property<string> _privateLabelDay2Property = new Property<string>();

        public Property<string> LabelDay2Property
        {
            get { return _privateLabelDay2Property; }
        }

        public string LabelDay2
        {
            get { return LabelDay2Property.GetValue(); }
            set { LabelDay2Property.SetValue(value); }
        }

        readonly Property<string> _privateLabelDay3Property = new Property<string>();

        public Property<string> LabelDay3Property
        {
            get { return _privateLabelDay3Property; }
        }

        public string LabelDay3
        {
            get { return LabelDay3Property.GetValue(); }
            set { LabelDay3Property.SetValue(value); }
        }

        readonly Property<string> _privateLabelDay4Property = new Property<string>();

        public Property<string> LabelDay4Property
        {
            get { return _privateLabelDay4Property; }
        }

        public string LabelDay4
        {
            get { return LabelDay4Property.GetValue(); }
            set { LabelDay4Property.SetValue(value); }
        }

        readonly Property<string> _privateLabelDay5Property = new Property<string>();

        public Property<string> LabelDay5Property
        {
            get { return _privateLabelDay5Property; }
        }

        public string LabelDay5
        {
            get { return LabelDay5Property.GetValue(); }
            set { LabelDay5Property.SetValue(value); }
        }

        /// <summary>
        /// Reward captions, set to fixed strings in UpdateVisual: X1, X2, X3 and X5 for days one to
        /// four.
        /// </summary>
        readonly Property<string> _privateRewardDay1Property = new Property<string>();

        public Property<string> RewardDay1Property
        {
            get { return _privateRewardDay1Property; }
        }

        public string RewardDay1
        {
            get { return RewardDay1Property.GetValue(); }
            set { RewardDay1Property.SetValue(value); }
        }

        readonly Property<string> _privateRewardDay2Property = new Property<string>();

        public Property<string> RewardDay2Property
        {
            get { return _privateRewardDay2Property; }
        }

        public string RewardDay2
        {
            get { return RewardDay2Property.GetValue(); }
            set { RewardDay2Property.SetValue(value); }
        }

        readonly Property<string> _privateRewardDay3Property = new Property<string>();

        public Property<string> RewardDay3Property
        {
            get { return _privateRewardDay3Property; }
        }

        public string RewardDay3
        {
            get { return RewardDay3Property.GetValue(); }
            set { RewardDay3Property.SetValue(value); }
        }

        readonly Property<string> _privateRewardDay4Property = new Property<string>();

        public Property<string> RewardDay4Property
        {
            get { return _privateRewardDay4Property; }
        }

        public string RewardDay4
        {
            get { return RewardDay4Property.GetValue(); }
            set { RewardDay4Property.SetValue(value); }
        }

        readonly Property<string> _privateRewardDay5Property = new Property<string>();

        public Property<string> RewardDay5Property
        {
            get { return _privateRewardDay5Property; }
        }

        public string RewardDay5
        {
            get { return RewardDay5Property.GetValue(); }
            set { RewardDay5Property.SetValue(value); }
        }

        /// <summary>
        /// Completion flags copied from DailyEvents by position, so day one reads DailyEvents[0].
        /// UpdateVisual therefore needs at least four entries in that list.
        /// </summary>
        readonly Property<bool> _privateCompletedDay1Property = new Property<bool>();

        public Property<bool> CompletedDay1Property
        {
            get { return _privateCompletedDay1Property; }
        }

        public bool CompletedDay1
        {
            get { return CompletedDay1Property.GetValue(); }
            set { CompletedDay1Property.SetValue(value); }
        }

        readonly Property<bool> _privateCompletedDay2Property = new Property<bool>();

        public Property<bool> CompletedDay2Property
        {
            get { return _privateCompletedDay2Property; }
        }

        public bool CompletedDay2
        {
            get { return CompletedDay2Property.GetValue(); }
            set { CompletedDay2Property.SetValue(value); }
        }

        readonly Property<bool> _privateCompletedDay3Property = new Property<bool>();

        public Property<bool> CompletedDay3Property
        {
            get { return _privateCompletedDay3Property; }
        }

        public bool CompletedDay3
        {
            get { return CompletedDay3Property.GetValue(); }
            set { CompletedDay3Property.SetValue(value); }
        }

        readonly Property<bool> _privateCompletedDay4Property = new Property<bool>();

        public Property<bool> CompletedDay4Property
        {
            get { return _privateCompletedDay4Property; }
        }

        public bool CompletedDay4
        {
            get { return CompletedDay4Property.GetValue(); }
            set { CompletedDay4Property.SetValue(value); }
        }

        /// <summary>
        /// Mirrors whether the current event is completed; UpdateVisual sets it last.
        /// </summary>
        readonly Property<bool> _privateIsQuestCompletedProperty = new Property<bool>();

        public Property<bool> IsQuestCompletedProperty
        {
            get { return _privateIsQuestCompletedProperty; }
        }

        public bool IsQuestCompleted
        {
            get { return IsQuestCompletedProperty.GetValue(); }
            set { IsQuestCompletedProperty.SetValue(value); }
        }

        /// <summary>
        /// Both colors are opaque. Channel values are written on a 0-255 scale and divided by 255
        /// because Unity's Color takes floats from 0 to 1.
        /// </summary>
        Color highlightColor = new Color(152f/255f, 1f, 51f/255f);
        Color defaultColor = new Color(1f, 1f, 1f, 1f);

        /// <summary>
        /// Colors for the day and night toggles. UpdateDayNightColor gives one of them
        /// IsDayHighlightColor and the other IsDayDefaultColor, according to IsDay.
        /// </summary>
        readonly Property<Color> _privateIsDayColorProperty = new Property<Color>();

        public Property<Color> IsDayColorProperty
        {
            get { return _privateIsDayColorProperty; }
        }

        public Color IsDayColor
        {
            get { return IsDayColorProperty.GetValue(); }
            set { IsDayColorProperty.SetValue(value); }
        }

        readonly Property<Color> _privateIsNightColorProperty = new Property<Color>();

        public Property<Color> IsNightColorProperty
        {
            get { return _privateIsNightColorProperty; }
        }

        public Color IsNightColor
        {
            get { return IsNightColorProperty.GetValue(); }
            set { IsNightColorProperty.SetValue(value); }
        }


        public Color IsDayHighlightColor  = new Color(98f/255f, 152f/255f, 22f/255f);
        public Color IsDayDefaultColor = Color.black;
        /// <summary>
        /// Starts as day. OnRaceDay and OnRaceNight change it, and OnStart reads it to choose the
        /// race lighting.
        /// </summary>
        public bool IsDay = true;

        public FreeRunContext( RootGarage root )
        {
            _root = root;
            // Nothing in this class removes these two handlers, so they also fire while the screen
            // is hidden. For that reason OnUnitsUpdate checks IsActive before it writes.
            UnitsConverter.instance.onUnitsUpdate += OnUnitsUpdate;
            // On each event change reported by the player-events model, UpdateVisual refills every
            // quest and day field.
            _root.ModelPlayerEvents.OnEventChanged += new PlayerEventsModel.OnEventChangedDelegate( UpdateVisual );
        }

        public void OnRaceDay() {
            IsDay = true;
            UpdateDayNightColor();
        }

        public void OnRaceNight() {
            IsDay = false;
            UpdateDayNightColor();
        }

        public void OnStart()
        {
            // IsDay is inverted because OnRace takes an isNight flag. With IsDay true, listeners
            // get "day" and the game scene gets isNight false.
            OnRace( !IsDay );
        }

        private void OnRace(bool isNight)
        {
            // The null check skips raising the event when nobody has subscribed.
            if( OnRaceFreeRun != null )
            {
                OnRaceFreeRun( _root.PlayerCarUI.SelectedCarName, (isNight? "night" : "day") );
            }

            // The quest and objective ids and the completion flag are stored in the GameSceneArgs
            // singleton before the scene load starts, with the race mode fixed to Freeride.
            var currentEvent = ViewModelGarage.Instance.RootGarage.ModelPlayerEvents.GetCurrentEvent();
            GameSceneArgs.Instance.Set( new GameSceneArgs.Values(GameSceneArgs.RaceModes.Freeride, currentEvent.QuestId, currentEvent.ObjectiveId, currentEvent.IsCompleted, isNight) );

            LoadingController.LoadLevel("GameScene", false);
        }

        public override void Show()
        {
            var currentEvent = _root.ModelPlayerEvents.GetCurrentEvent();
            // Keys are built 1-based from zero-based ids. QuestId 0 with ObjectiveId 2 gives
            // "LN1_3" for the name and "LSD1_3" for the description. The description goes through
            // UnitsConverter.LocalizeKey, the same call OnUnitsUpdate repeats when units change.
            QuestFreeRideName = Localization.Localize( "LN" + (currentEvent.QuestId + 1) + "_" + (currentEvent.ObjectiveId + 1) );
            QuestFreeRideDescription = UnitsConverter.instance.LocalizeKey( "LSD" + (currentEvent.QuestId + 1) + "_" + (currentEvent.ObjectiveId + 1) );
            QuestFreeRideColor = currentEvent.IsCompleted ? highlightColor : defaultColor;

            // The regular garage UI is hidden while this screen is open, and Hide restores each of
            // these parts. That UI is the car table, action buttons, arrows, character bar and
            // achievements/stats menu.
            _root.PlayerCarUI.IsCarsTableVisible = false;
            _root.ActionButtonsUI.Hide();
            _root.PlayerCarUI.HideArrows();
            _root.PlayerCarUI.IsCharBarVisible = false;
            _root.achStatsSetsMenuUI.Hide();

            _root.ModelSettings.OnEachSecondUpdate += UpdateTimer;
            // UpdateTimer is called once right away, so the countdown is filled before the first
            // tick arrives.
            UpdateTimer();
            UpdateVisual();

            // base.Show runs last, after every bound value has been set.
            base.Show();
        }

        public override void Hide()
        {
            // Makes Hide do nothing when the screen is not shown, so the garage UI is restored and
            // the timer handler removed only after a matching Show.
            if( IsVisible )
            {
                base.Hide();
                _root.PlayerCarUI.IsCarsTableVisible = true;
                _root.ActionButtonsUI.Show();
                _root.PlayerCarUI.ShowArrows();
                _root.PlayerCarUI.IsCharBarVisible = true;
                _root.achStatsSetsMenuUI.Show();

                _root.ModelSettings.OnEachSecondUpdate -= UpdateTimer;
            }
        }

        private void UpdateTimer()
        {
            // The deadline is DaysInStreak + 1 days after InitialDateTime. With DaysInStreak 2,
            // the countdown runs to InitialDateTime plus 3 days.
            var timeOut = _root.ModelPlayerEvents.Events.InitialDateTime.AddDays(_root.ModelPlayerEvents.Events.DaysInStreak + 1);
            var ts = timeOut - DateTime.Now;
            // Only the Hours, Minutes and Seconds parts are printed, so a remaining span of 1 day
            // 2:03:04 shows as "02:03:04".
            TimerValue = string.Format("{0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);
        }

        private void UpdateVisual()
        {
            // Reads the current event again on each call, so the fields match the model even when
            // this runs from OnEventChanged while hidden.
            var currentEvent = _root.ModelPlayerEvents.GetCurrentEvent();
            QuestFreeRideName = Localization.Localize( "LN" + (currentEvent.QuestId + 1) + "_" + (currentEvent.ObjectiveId + 1) );
            QuestFreeRideDescription = UnitsConverter.instance.LocalizeKey( "LSD" + (currentEvent.QuestId + 1) + "_" + (currentEvent.ObjectiveId + 1) );
            QuestFreeRideColor = currentEvent.IsCompleted ? highlightColor : defaultColor;

            // currentEvent.Id is the 1-based streak day. The matching day shows "TODAY" and every other
            // day shows "DAY n".
            LabelDay1 = currentEvent.Id == 1 ? Localization.Localize( "TODAY" ) : Localization.Localize( "DAY" ) + " 1";
            LabelDay2 = currentEvent.Id == 2 ? Localization.Localize( "TODAY" ) : Localization.Localize( "DAY" ) + " 2";
            LabelDay3 = currentEvent.Id == 3 ? Localization.Localize( "TODAY" ) : Localization.Localize( "DAY" ) + " 3";
            LabelDay4 = currentEvent.Id == 4 ? Localization.Localize( "TODAY" ) : Localization.Localize( "DAY" ) + " 4";

            RewardDay1 = "X1";
            RewardDay2 = "X2";
            RewardDay3 = "X3";
            RewardDay4 = "X5";

            Day1BorderColor = currentEvent.Id == 1 ? highlightColor : defaultColor;
            Day2BorderColor = currentEvent.Id == 2 ? highlightColor : defaultColor;
            Day3BorderColor = currentEvent.Id == 3 ? highlightColor : defaultColor;
            Day4BorderColor = currentEvent.Id == 4 ? highlightColor : defaultColor;

            CompletedDay1 = _root.ModelPlayerEvents.Events.DailyEvents[0].IsCompleted;
            CompletedDay2 = _root.ModelPlayerEvents.Events.DailyEvents[1].IsCompleted;
            CompletedDay3 = _root.ModelPlayerEvents.Events.DailyEvents[2].IsCompleted;
            CompletedDay4 = _root.ModelPlayerEvents.Events.DailyEvents[3].IsCompleted;

            // Re-applies the day/night toggle colors from the current IsDay.
            UpdateDayNightColor();

            IsQuestCompleted = currentEvent.IsCompleted;
        }

        private void UpdateDayNightColor()
        {
            // With IsDay true, IsDayColor gets the highlight and IsNightColor the default; with
            // IsDay false the two are swapped.
            IsDayColor = IsDay ? IsDayHighlightColor : IsDayDefaultColor;
            IsNightColor = !IsDay ? IsDayHighlightColor : IsDayDefaultColor;
        }
        
        private void OnUnitsUpdate()
        {
            // Only the description is refreshed here because it is the only field built through
            // UnitsConverter.
            if(IsActive)
            {
                var currentEvent = _root.ModelPlayerEvents.GetCurrentEvent();
                QuestFreeRideDescription = UnitsConverter.instance.LocalizeKey( "LSD" + (currentEvent.QuestId + 1) + "_" + (currentEvent.ObjectiveId + 1) );
            }
        }

    }
}

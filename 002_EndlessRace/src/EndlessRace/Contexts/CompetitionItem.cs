/*
 * Holds one competition entry for data binding: an id, title, description, four fixed quest slots
 * with pass flags, done and total quest counts, and flags for active, stub, quest info, current
 * story and first to third place. Every value lives in a readonly Property<T> that is exposed
 * twice: once as the Property itself, and once as a plain property whose getter and setter go
 * through GetValue and SetValue. No member computes anything, so callers set each value and keep
 * related values consistent.
 */
namespace EndlessRace.Contexts
{
    using EZData;

    public class CompetitionItem : Context
    {
        /// <summary>
        /// Each field is readonly and created once, so the Property object handed out stays the
        /// same for the item's lifetime and only its value changes.
        /// </summary>
        private readonly Property<int> _privateIdProperty = new Property<int>();

        private readonly Property<string> _privateTitleProperty = new Property<string>();

        private readonly Property<string> _privateDescriptionProperty = new Property<string>();

        private readonly Property<bool> _privateIsActiveProperty = new Property<bool>();

        /// <summary>
        /// Quest slots are fixed at four; quest N's text and pass flag are linked only by the digit
        /// in their names.
        /// </summary>
        private readonly Property<string> _privateQuest1DescriptionProperty = new Property<string>();
        private readonly Property<string> _privateQuest2DescriptionProperty = new Property<string>();
        private readonly Property<string> _privateQuest3DescriptionProperty = new Property<string>();
        private readonly Property<string> _privateQuest4DescriptionProperty = new Property<string>();

        /// <summary>
        /// Pass flags are independent of DoneQuests, so setting one does not change the count.
        /// </summary>
        private readonly Property<bool> _privateIsQuest1PassedProperty = new Property<bool>();

        private readonly Property<bool> _privateIsQuest2PassedProperty = new Property<bool>();

        private readonly Property<bool> _privateIsQuest3PassedProperty = new Property<bool>();

        private readonly Property<bool> _privateIsQuest4PassedProperty = new Property<bool>();

        /// <summary>
        /// A flag with no behavior in this class.
        /// </summary>
        private readonly Property<bool> _privateIsStubProperty = new Property<bool>();

        /// <summary>
        /// DoneQuests and TotalQuests are stored as given; nothing here keeps DoneQuests within 0
        /// to TotalQuests or ties TotalQuests to the four slots.
        /// </summary>
        private readonly Property<int> _privateDoneQuestsProperty = new Property<int>();

        private readonly Property<int> _privateTotalQuestsProperty = new Property<int>();

        private readonly Property<bool> _privateIsQuestInfoActiveProperty = new Property<bool>();

        private readonly Property<bool> _privateIsCurrentStoryProperty = new Property<bool>();

        /// <summary>
        /// The three place flags are separate, so setting one does not clear the others.
        /// </summary>
        private readonly Property<bool> _privateIsFirstPlaceProperty = new Property<bool>();
        private readonly Property<bool> _privateIsSecondPlaceProperty = new Property<bool>();
        private readonly Property<bool> _privateIsThirdPlaceProperty = new Property<bool>();

        /// <summary>
        /// Returns the same object on every call, so anything holding it reads later Id writes
        /// through GetValue.
        /// </summary>
        public Property<int> IdProperty
        {
            get { return _privateIdProperty; }
        }

        /// <summary>
        /// Reads and writes through IdProperty rather than a second field, so both access paths
        /// always agree; every pair below follows the same pattern.
        /// </summary>
        public int Id
        {
            get { return IdProperty.GetValue(); }
            set { IdProperty.SetValue(value); }
        }

        public Property<string> TitleProperty
        {
            get { return _privateTitleProperty; }
        }

        public string Title
        {
            get { return TitleProperty.GetValue(); }
            set { TitleProperty.SetValue(value); }
        }

        public Property<string> DescriptionProperty
        {
            get { return _privateDescriptionProperty; }
        }

        public string Description
        {
            get { return DescriptionProperty.GetValue(); }
            set { DescriptionProperty.SetValue(value); }
        }

        public Property<bool> IsActiveProperty
        {
            get { return _privateIsActiveProperty; }
        }

        public bool IsActive
        {
            get { return IsActiveProperty.GetValue(); }
            set { IsActiveProperty.SetValue(value); }
        }

        /// <summary>
        /// Quest1Description and IsQuest1Passed describe the same slot, so callers update them
        /// together when that slot changes.
        /// </summary>
        public Property<string> Quest1DescriptionProperty
        {
            get { return _privateQuest1DescriptionProperty; }
        }

        public string Quest1Description
        {
            get { return Quest1DescriptionProperty.GetValue(); }
            set { Quest1DescriptionProperty.SetValue(value); }
        }

        public Property<string> Quest2DescriptionProperty
        {
            get { return _privateQuest2DescriptionProperty; }
        }

        public string Quest2Description
        {
            get { return Quest2DescriptionProperty.GetValue(); }
            set { Quest2DescriptionProperty.SetValue(value); }
        }

        public Property<string> Quest3DescriptionProperty
        {
            get { return _privateQuest3DescriptionProperty; }
        }

        public string Quest3Description
        {
            get { return Quest3DescriptionProperty.GetValue(); }
            set { Quest3DescriptionProperty.SetValue(value); }
        }

        public Property<string> Quest4DescriptionProperty
        {
            get { return _privateQuest4DescriptionProperty; }
        }

        public string Quest4Description
        {
            get { return Quest4DescriptionProperty.GetValue(); }
            set { Quest4DescriptionProperty.SetValue(value); }
        }

        public Property<bool> IsQuest1PassedProperty
        {
            get { return _privateIsQuest1PassedProperty; }
        }

        public bool IsQuest1Passed
        {
            get { return IsQuest1PassedProperty.GetValue(); }
            set { IsQuest1PassedProperty.SetValue(value); }
        }

        public Property<bool> IsQuest2PassedProperty
        {
            get { return _privateIsQuest2PassedProperty; }
        }

        public bool IsQuest2Passed
        {
            get { return IsQuest2PassedProperty.GetValue(); }
            set { IsQuest2PassedProperty.SetValue(value); }
        }

        public Property<bool> IsQuest3PassedProperty
        {
            get { return _privateIsQuest3PassedProperty; }
        }

        public bool IsQuest3Passed
        {
            get { return IsQuest3PassedProperty.GetValue(); }
            set { IsQuest3PassedProperty.SetValue(value); }
        }

        public Property<bool> IsQuest4PassedProperty
        {
            get { return _privateIsQuest4PassedProperty; }
        }

        public bool IsQuest4Passed
        {
            get { return IsQuest4PassedProperty.GetValue(); }
            set { IsQuest4PassedProperty.SetValue(value); }
        }

        public Property<bool> IsStubProperty
        {
            get { return _privateIsStubProperty; }
        }

        public bool IsStub
        {
            get { return IsStubProperty.GetValue(); }
            set { IsStubProperty.SetValue(value); }
        }

        /// <summary>
        /// DoneQuests is plain storage, so callers recount it after changing any IsQuestNPassed
        /// flag.
        /// </summary>
        public Property<int> DoneQuestsProperty
        {
            get { return _privateDoneQuestsProperty; }
        }

        public int DoneQuests
        {
            get { return DoneQuestsProperty.GetValue(); }
            set { DoneQuestsProperty.SetValue(value); }
        }

        public Property<int> TotalQuestsProperty
        {
            get { return _privateTotalQuestsProperty; }
        }

        public int TotalQuests
        {
            get { return TotalQuestsProperty.GetValue(); }
            set { TotalQuestsProperty.SetValue(value); }
        }

        public Property<bool> IsQuestInfoActiveProperty
        {
            get { return _privateIsQuestInfoActiveProperty; }
        }

        /// <summary>
        /// Stored independently of IsActive; neither flag changes the other.
        /// </summary>
        public bool IsQuestInfoActive
        {
            get { return IsQuestInfoActiveProperty.GetValue(); }
            set { IsQuestInfoActiveProperty.SetValue(value); }
        }

        public Property<bool> IsCurrentStoryProperty
        {
            get { return _privateIsCurrentStoryProperty; }
        }

        /// <summary>
        /// IsCurrentStory is likewise separate from IsActive and IsQuestInfoActive.
        /// </summary>
        public bool IsCurrentStory
        {
            get { return IsCurrentStoryProperty.GetValue(); }
            set { IsCurrentStoryProperty.SetValue(value); }
        }

        public Property<bool> IsFirstPlaceProperty
        {
            get { return _privateIsFirstPlaceProperty; }
        }

        public bool IsFirstPlace
        {
            get { return IsFirstPlaceProperty.GetValue(); }
            set { IsFirstPlaceProperty.SetValue(value); }
        }

        public Property<bool> IsSecondPlaceProperty
        {
            get { return _privateIsSecondPlaceProperty; }
        }

        public bool IsSecondPlace
        {
            get { return IsSecondPlaceProperty.GetValue(); }
            set { IsSecondPlaceProperty.SetValue(value); }
        }

        public Property<bool> IsThirdPlaceProperty
        {
            get { return _privateIsThirdPlaceProperty; }
        }

        /// <summary>
        /// Like every value here, IsThirdPlace keeps whatever was last assigned until it is set
        /// again.
        /// </summary>
        public bool IsThirdPlace
        {
            get { return IsThirdPlaceProperty.GetValue(); }
            set { IsThirdPlaceProperty.SetValue(value); }
        }
    }
}

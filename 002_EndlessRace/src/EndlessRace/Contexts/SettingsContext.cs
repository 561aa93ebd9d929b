/*
 * Backs the settings panel: player name, music and effects volume, and the language list. The
 * volume properties push each change into the root settings model and the audio system through
 * OnChange handlers. Music plays on its own AudioSource, while effects follow the global
 * AudioListener volume. The language table is rebuilt from the localization asset list on
 * construction and on each Show, and choosing a row switches the current language and raises
 * OnLanguageChanged.
 */
using UnityEngine;
using System;

using EndlessRace.Common;

using EZData;

namespace EndlessRace.Contexts
{
    public class SettingsContext : BaseVisibilityContext
    {
        protected IRootCommonContext _root;
        /// <summary>
        /// Public delegate field raised after a language switch; QuestsContext adds its level
        /// relabel here.
        /// </summary>
        public OnLanguageChangedDelegate OnLanguageChanged;

        private readonly Property<string> _privateNameProperty = new Property<string>();
        public Property<string> NameProperty {get{return _privateNameProperty;}}
        public string Name {get{return NameProperty.GetValue();} set{NameProperty.SetValue(value);}}

        private readonly Property<float> _privateMusicVolumeProperty = new Property<float>();
        public Property<float> MusicVolumeProperty {get{return _privateMusicVolumeProperty;}}
        public float MusicVolume {get{return MusicVolumeProperty.GetValue();} set{MusicVolumeProperty.SetValue(value);}}

        private readonly Property<float> _privateSoundEffectsProperty = new Property<float>();
        public Property<float> SoundEffectsProperty {get{return _privateSoundEffectsProperty;}}
        public float SoundEffects {get{return SoundEffectsProperty.GetValue();} set{SoundEffectsProperty.SetValue(value);}}

        #region language handling
        /// <summary>
        /// Rows built by FillLanguageTable; at most one is IsActive, the one matching the stored
        /// LanguageIndex or the latest selection.
        /// </summary>
        private readonly EZData.Collection<LanguageItem> _privateLanguageTable = new EZData.Collection<LanguageItem>();
        public EZData.Collection<LanguageItem> LanguageTable {get{return _privateLanguageTable;}}

        private readonly EZData.Collection<LanguageItem> _privateLanguages = new EZData.Collection<LanguageItem>();
        public EZData.Collection<LanguageItem> Languages {get{return _privateLanguages;}}

        private AudioSource _bgMusic;
        public AudioSource bgMusic
        {
            get{return _bgMusic;}
            set
            {
                _bgMusic = value;
                if (_bgMusic!=null)
                {
                    // Music ignores AudioListener.volume, so the effects slider, which sets that
                    // global value, does not also scale the music.
                    _bgMusic.ignoreListenerVolume = true;
                    _bgMusic.volume = _root.ModelSettings.MusicVolume;
                }
            }
        }

        private void OnMusicVolumeChange()
        {
            // The model is updated even when no music source is attached, and a source assigned
            // later picks the value up in the bgMusic setter.
            _root.ModelSettings.MusicVolume = MusicVolume;

            if(bgMusic!=null)
            {
                bgMusic.volume = MusicVolume;
            }
        }

        private void OnSoundEffectsChange()
        {
            _root.ModelSettings.SoundEffects = SoundEffects;
            // AudioListener.volume is global, so this scales every source except ones that ignore
            // it, such as bgMusic.
            AudioListener.volume = SoundEffects;
        }
        #endregion language handling
        #region common
        public override void Show ()
        {
            // The sliders are loaded from the model on every Show so they match the stored values.
            MusicVolume = _root.ModelSettings.MusicVolume;
            SoundEffects = _root.ModelSettings.SoundEffects;

            FillLanguageTable();
            base.Show();
        }
        #endregion common

        public SettingsContext(IRootCommonContext root)
        {
            _root = root;

            LanguageTable.OnSelectionChange += OnSelectLanguageTableItem;
            FillLanguageTable();

            // Applies the stored effects volume at startup, before any slider is moved.
            AudioListener.volume = _root.ModelSettings.SoundEffects;
            _privateMusicVolumeProperty.OnChange += OnMusicVolumeChange;
            _privateSoundEffectsProperty.OnChange += OnSoundEffectsChange;
        }

        #region language
        private void FillLanguageTable()
        {
            LanguageTable.Clear();
            if ( Localization.instance != null && Localization.instance.languages != null)
            {
                // Index keeps the array position, so a null asset leaves a gap: assets [A, null,
                // B] give two rows with Index 0 and 2.
                for (int i = 0, imax = Localization.instance.languages.Length; i < imax; i++)
                {
                    var languageTextAsset = Localization.instance.languages[i];
                    if (languageTextAsset != null)
                    {
                        LanguageTable.Add(new LanguageItem
                        {
                            Language = Localization.Localize(languageTextAsset.name).ToUpper(),
                            Index = i,
                            IsActive = _root.ModelSettings.LanguageIndex == i
                        });
                    }
                }
            }
        }


        public delegate void OnLanguageChangedDelegate();

        private readonly Property<int> _privateMoneyProperty = new Property<int>();
        public Property<int> MoneyProperty {get{return _privateMoneyProperty;}}
        public int Money {get{return MoneyProperty.GetValue();} set{MoneyProperty.SetValue(value);}}

        public void OnSelectLanguageTableItem()
        {
            // Needs both a selection and a Localization instance; otherwise nothing changes.
            if (LanguageTable.SelectedItem != null && Localization.instance != null)
            {
                // Every row is cleared first, so only the selected row stays marked afterwards.
                foreach (var item in LanguageTable.Items)
                {
                    item.IsActive = false;
                }

                _root.ModelSettings.LanguageIndex = LanguageTable.SelectedItem.Index;

                LanguageTable.SelectedItem.IsActive = true;

                // The language name comes from the asset at the row's Index, matching how
                // FillLanguageTable numbered the rows.
                Localization.instance.currentLanguage = Localization.instance.languages[LanguageTable.SelectedItem.Index].name;
                _root.ModelSettings.ButtonClickLogged("language changed to "+Localization.instance.currentLanguage);

                if (OnLanguageChanged != null)
                    OnLanguageChanged();
            }
        }
        #endregion

        public void OnClick()
        {
            _root.ModelSettings.Name = Name;
            // Reads the Languages collection, not LanguageTable; with no selected item this throws
            // NullReferenceException.
            _root.ModelSettings.LanguageIndex = Languages.SelectedItem.Index;
        }

        public void OnControlSchemes()
        {
            // The sensitivity is copied before Show so the control schemes panel opens with the
            // stored value.
            _root.ControlSchemesUI.SteeringSensitivity = _root.ModelSettings.SteeringSensitivity;

            _root.ControlSchemesUI.Show();
        }
    }
}

/*
 * Bindable row for a language list: each value lives in an EZData Property, and the plain
 * Language, Index and IsActive accessors read and write through it, so views bound to the Property
 * objects see every change.
 */
using EZData;
namespace EndlessRace.Contexts
{
    public class LanguageItem : Context
    {
        private readonly Property<string> _privateLanguageProperty = new Property<string>();
        public Property<string> LanguageProperty {get{return _privateLanguageProperty;}}
        public string Language {get{return LanguageProperty.GetValue();} set{LanguageProperty.SetValue(value);}}

        /// <summary>
        /// Position of this language in the localization language array.
        /// </summary>
        private readonly Property<int> _privateIndexProperty = new Property<int>();
        public Property<int> IndexProperty {get{return _privateIndexProperty;}}
        public int Index {get{return IndexProperty.GetValue();} set{IndexProperty.SetValue(value);}}

        private readonly Property<bool> _privateIsActiveProperty = new Property<bool>();
        public Property<bool> IsActiveProperty {get{return _privateIsActiveProperty;}}
        public bool IsActive {get{return IsActiveProperty.GetValue();} set{IsActiveProperty.SetValue(value);}}
    }
}

/*
 * Bindable view model for one reward tile in the lottery table. LotteryContext fills it with an
 * ID, localized name, sprite name and background colour.
 */
using System;
using EZData;
using UnityEngine;

namespace EndlessRace.Contexts
{
    /// <summary>
    /// Each value is stored in an EZData Property that UI bindings can observe. The plain accessor
    /// beside each one reads and writes through that Property, so setting a value in code also
    /// updates anything bound to it.
    /// </summary>
    public class LotteryTableItem : Context
    {
        private readonly Property<int> _privateIDProperty = new Property<int>();

        private readonly Property<string> _privateNameProperty = new Property<string>();

        private readonly Property<string> _privateIconSpriteProperty = new Property<string>();

        private readonly Property<Color> _privateBackColorProperty = new Property<Color>();

        public Property<int> IDProperty
        {
            get { return _privateIDProperty; }
        }

        /// <summary>
        /// LotteryContext assigns these sequentially from 1 each time it rebuilds its table.
        /// </summary>
        public Int32 ID
        {
            get { return IDProperty.GetValue(); }
            set { IDProperty.SetValue(value); }
        }

        public Property<string> NameProperty
        {
            get { return _privateNameProperty; }
        }

        public string Name
        {
            get { return NameProperty.GetValue(); }
            set { NameProperty.SetValue(value); }
        }

        public Property<string> IconSpriteProperty
        {
            get { return _privateIconSpriteProperty; }
        }

        public string IconSprite
        {
            get { return IconSpriteProperty.GetValue(); }
            set { IconSpriteProperty.SetValue(value); }
        }

        public Property<Color> BackColorProperty
        {
            get { return _privateBackColorProperty; }
        }

        public Color BackColor
        {
            get { return BackColorProperty.GetValue(); }
            set { BackColorProperty.SetValue(value); }
        }
    }
}

/*
 * Holds one row of the tint table as a bindable context: color, name, price and the stub, bought,
 * active and selected flags are each kept in a Property so bound widgets follow changes, and each
 * plain property reads or writes that Property's value.
 */
using UnityEngine;
using EZData;
using EndlessRace.Cars;
using EndlessRace.Garage.GUI;
using EndlessRace.Garage;

namespace EndlessRace.Contexts
{
    /// <summary>
    /// Every Property field is readonly, so a binding made to one Property object stays valid for
    /// the row's whole life and only its value changes.
    /// </summary>
    public class CarTintTableItem : Context
    {

        private readonly Property<Color> _privateColorProperty = new Property<Color>();

        private readonly Property<string> _privateNameProperty = new Property<string>();

        private readonly Property<bool> _privateIsStubProperty = new Property<bool>();

        private readonly Property<bool> _privateIsBoughtProperty = new Property<bool>();

        private readonly Property<int> _privatePriceProperty = new Property<int>();

        private readonly Property<bool> _privateIsActiveProperty = new Property<bool>();

        private readonly Property<bool> _privateIsSelectedProperty = new Property<bool>();

        /// <summary>
        /// Each XxxProperty getter returns the Property object itself for binding; the matching
        /// plain property is a shortcut over GetValue and SetValue.
        /// </summary>
        public Property<Color> ColorProperty
        {
            get { return _privateColorProperty; }
        }

        public Color Color
        {
            get { return ColorProperty.GetValue(); }

            set { ColorProperty.SetValue(value); }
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

        public Property<bool> IsStubProperty
        {
            get { return _privateIsStubProperty; }
        }

        public bool IsStub
        {
            get { return IsStubProperty.GetValue(); }

            set { IsStubProperty.SetValue(value); }
        }

        public Property<bool> IsBoughtProperty
        {
            get { return _privateIsBoughtProperty; }
        }

        public bool IsBought
        {
            get { return IsBoughtProperty.GetValue(); }

            set { IsBoughtProperty.SetValue(value); }
        }

        public Property<int> PriceProperty
        {
            get { return _privatePriceProperty; }
        }

        public int Price
        {
            get { return PriceProperty.GetValue(); }

            set { PriceProperty.SetValue(value); }
        }

        public Property<bool> IsActiveProperty
        {
            get { return _privateIsActiveProperty; }
        }

        /// <summary>
        /// IsActive and IsSelected are separate flags, so one row can show as selected while
        /// another stays marked active.
        /// </summary>
        public bool IsActive
        {
            get { return IsActiveProperty.GetValue(); }

            set { IsActiveProperty.SetValue(value); }
        }

        public Property<bool> IsSelectedProperty
        {
            get { return _privateIsSelectedProperty; }
        }

        public bool IsSelected
        {
            get { return IsSelectedProperty.GetValue(); }

            set { IsSelectedProperty.SetValue(value); }
        }
    }
}

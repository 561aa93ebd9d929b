/*
 * One row of a visual-upgrade table, exposed as bindable properties that the table view and
 * BaseVisualUpgradeContext.OnBuy read. The properties are id, price, bought state, four wheel
 * strings and a sprite name. Only ExhaustPrefab carries logic: setting it also derives Sprite from
 * the part of the name that starts at "exhaust".
 */
using UnityEngine;
using EZData;
using System;
using EndlessRace;
using EndlessRace.Garage;
using EndlessRace.Garage.GUI;

namespace EndlessRace.Contexts
{
    public class VisualUpgradeTableItem : Context
    {
        readonly Property<int> _privateIdProperty = new Property<int>();
        
        public Property<int> IdProperty
        {
            get { return _privateIdProperty; }
        }
        
        public int Id
        {
            get { return IdProperty.GetValue(); }
            set { IdProperty.SetValue(value); }
        }
        
        readonly Property<string> _privateExhaustPrefabProperty = new Property<string>();
        
        public Property<string> ExhaustPrefabProperty
        {
            get { return _privateExhaustPrefabProperty; }
        }
        
        public string ExhaustPrefab
        {
            get { return ExhaustPrefabProperty.GetValue(); }
            set { 
				// Example: "car_exhaust_02" has "exhaust" at index 4, so Sprite becomes
				// "upgrade_small_exhaust_02". A value without "exhaust" makes IndexOf return -1
				// and Substring throw, and a null value throws too. Because this line runs first,
				// such a throw leaves both Sprite and ExhaustPrefab unchanged.
				Sprite = "upgrade_small_" + value.Substring( value.IndexOf("exhaust") ); 
				ExhaustPrefabProperty.SetValue(value); 
			}
        }
        
        readonly Property<int> _privatePriceProperty = new Property<int>();
        
        public Property<int> PriceProperty
        {
            get { return _privatePriceProperty; }
        }
        
        /// <summary>
        /// OnBuy compares this with the player's Money before opening the confirmation dialog. On a
        /// confirmed purchase the same amount is subtracted.
        /// </summary>
        public int Price
        {
            get { return PriceProperty.GetValue(); }
            set { PriceProperty.SetValue(value); }
        }
        
        readonly Property<bool> _privateIsBoughtProperty = new Property<bool>();
        
        public Property<bool> IsBoughtProperty
        {
            get { return _privateIsBoughtProperty; }
        }
        
        /// <summary>
        /// Chooses the OnBuy path: false starts the purchase flow, and true sends the selection to
        /// OnItemBought.
        /// </summary>
        public bool IsBought
        {
            get { return IsBoughtProperty.GetValue(); }
            set { IsBoughtProperty.SetValue(value); }
        }
        
        readonly Property<string> _privateWheelBRProperty = new Property<string>();
        
        public Property<string> WheelBRProperty
        {
            get { return _privateWheelBRProperty; }
        }
        
        public string WheelBR
        {
            get { return WheelBRProperty.GetValue(); }
            set { WheelBRProperty.SetValue(value); }
        }
        
        readonly Property<string> _privateWheelBLProperty = new Property<string>();
        
        public Property<string> WheelBLProperty
        {
            get { return _privateWheelBLProperty; }
        }
        
        public string WheelBL
        {
            get { return WheelBLProperty.GetValue(); }
            set { WheelBLProperty.SetValue(value); }
        }
        
        readonly Property<string> _privateWheelFRProperty = new Property<string>();
        
        public Property<string> WheelFRProperty
        {
            get { return _privateWheelFRProperty; }
        }
        
        public string WheelFR
        {
            get { return WheelFRProperty.GetValue(); }
            set { WheelFRProperty.SetValue(value); }
        }
        
        readonly Property<string> _privateWheelFLProperty = new Property<string>();
        
        public Property<string> WheelFLProperty
        {
            get { return _privateWheelFLProperty; }
        }
        
        public string WheelFL
        {
            get { return WheelFLProperty.GetValue(); }
            set { WheelFLProperty.SetValue(value); }
        }
        
        readonly Property<string> _privateSpriteProperty = new Property<string>();
        
        public Property<string> SpriteProperty
        {
            get { return _privateSpriteProperty; }
        }
        
        /// <summary>
        /// Can also be set directly, which replaces any value derived from ExhaustPrefab until
        /// ExhaustPrefab is set again.
        /// </summary>
        public string Sprite
        {
            get { return SpriteProperty.GetValue(); }
            set { SpriteProperty.SetValue(value); }
        }
        
    }
    
}

/*
 * Holds three bindable flags that choose which help section is shown: garage, settings or race.
 * Settings is chosen on construction. Each On method clears the other two flags before setting its
 * own, so after any of them exactly one flag is true.
 */
using UnityEngine;
using EZData;
using EndlessRace;
using EndlessRace.Garage.GUI;
namespace EndlessRace.Contexts
{
    public class HelpContext : BaseVisibilityContext
    {
        readonly Property<bool> _privateIsGarageProperty = new Property<bool>();
        
        public Property<bool> IsGarageProperty
        {
            get { return _privateIsGarageProperty; }
        }
        
        public bool IsGarage
        {
            get { return IsGarageProperty.GetValue(); }
            set { IsGarageProperty.SetValue(value); }
        }
        
        readonly Property<bool> _privateIsSettingsProperty = new Property<bool>();
        
        public Property<bool> IsSettingsProperty
        {
            get { return _privateIsSettingsProperty; }
        }
        
        public bool IsSettings
        {
            get { return IsSettingsProperty.GetValue(); }
            set { IsSettingsProperty.SetValue(value); }
        }
        
        readonly Property<bool> _privateIsRaceProperty = new Property<bool>();
        
        public Property<bool> IsRaceProperty
        {
            get { return _privateIsRaceProperty; }
        }
        
        public bool IsRace
        {
            get { return IsRaceProperty.GetValue(); }
            set { IsRaceProperty.SetValue(value); }
        }
        public HelpContext( )
        {
            IsSettings = true;
        }
        
        public void OnGarage()
        {
            // The other flags are cleared before IsGarage is set, so bindings can briefly observe
            // all three flags false during the switch. The same order applies in OnSettings and
            // OnRace.
            IsSettings = false;
            IsRace=false;
            IsGarage=true;
        }
        
        
        public void OnSettings()
        {
            IsGarage = false;
            IsRace=false;
            IsSettings=true;
        }
        
        public void OnRace()
        {
            IsSettings = false;
            IsGarage = false;
            IsRace = true;
        }
    }
}

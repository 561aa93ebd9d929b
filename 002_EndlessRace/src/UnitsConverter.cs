/*
 * Holds the game's speed units choice and formats speed and distance values with localized unit
 * labels. Setting units updates both localizers and raises onUnitsUpdate.
 */
using UnityEngine;
using System;

public class UnitsConverter : MonoBehaviour
{
	public delegate void OnUnitsUpdate();
	public event OnUnitsUpdate onUnitsUpdate;
	
	LocalizationSpeed speed = new LocalizationSpeed();
	LocalizationDistance distance = new LocalizationDistance();
	
	private SpeedUnits _units;
	public SpeedUnits units {
		get { return _units; }
		set {
			distance.units = speed.units = _units = value;
			if (onUnitsUpdate != null) onUnitsUpdate();
		}
	}
	
	public static UnitsConverter instance = null;
	
	void Awake()
	{
		if (instance == null) {
			instance = this;
			// The first instance survives scene loads; DontDestroyOnLoad(this) keeps its
			// GameObject.
			DontDestroyOnLoad(this);
		} else Destroy(this);
			
		// A missing IsMilesPerHour key reads as 0, which gives km/h.
		AcceptSettingsFlag(Convert.ToBoolean(PlayerPrefs.GetInt("IsMilesPerHour")));
	}
	
	public void AcceptSettingsFlag(bool flag) { units = flag ? SpeedUnits.Mph : SpeedUnits.Kmh; }
	
	public string LocalizeSpeed(float speedValue, out string unitsText)
	{
		LocalizationValue lv = speed[speedValue];
		unitsText = Localization.Localize(lv.units);
		return lv.ToString();
	}
	
	public string LocalizeDistance(float distanceValue, out string unitsText)
	{
		LocalizationValue lv = distance[distanceValue];
		unitsText = Localization.Localize(lv.units);
		return lv.ToString();
	}
	
	/// <summary>
	/// In mph mode the key gets a _m suffix, so distance becomes distance_m.
	/// </summary>
	public string LocalizeKey(string key) { return Localization.Localize(units == SpeedUnits.Mph ? key + "_m" : key); }
}

/*
 * Formats a distance given in meters for display. Mph selects yards and miles, and every other
 * unit selects meters and kilometers. From 1000 of the small unit upward, the larger unit takes
 * over and is shown with one decimal.
 */
using UnityEngine;

internal class LocalizationDistance {
	public SpeedUnits units;
	public LocalizationDistance() { units = SpeedUnits.Ms; }

	public LocalizationValue this[float val] {
		get {
			LocalizationValue v = new LocalizationValue();
			switch (units) {
				case SpeedUnits.Mph:
					// Meters to yards at 0.9144 m each. For example, 1500 m gives about 1640 yd,
					// which passes 1000 and shows as 0.9 mi.
					val /= 0.9144f;
					if (val < 1000) {
						v.units = "yd";
						v.result = val;
						v.floated = false;
					}
					else {
						v.units = "mi";
						v.result = val / 1760f;
						v.floated = true;
					}
					break;
				default:
					if (val < 1000) {
						v.units = "m";
						v.result = val;
						v.floated = false;
					}
					else
					{
						v.units = "km";
						v.result = val / 1000f;
						v.floated = true;
					}
					break;
			}
			return v;
		}
	}
}

/*
 * Converts a speed in meters per second to the selected unit. Setting units caches the label and
 * multiplier, and the indexer then applies them.
 */
using UnityEngine;

internal class LocalizationSpeed {
    SpeedUnits _units;
    public SpeedUnits units { get { return _units; } set {
			_units = value;
			switch (_units) {
				case SpeedUnits.Kmh:
					unitsText = "km/h";
					coefficient = 3.6f;
					break;
				case SpeedUnits.Mph:
					unitsText = "mph";
					coefficient = 2.2369363f;
					break;
				default:
					unitsText = "m/s";
					coefficient = 1;
					break;
			}
		} }

	public float coefficient { get; private set; }
	public string unitsText { get; private set; }

	public LocalizationSpeed() { units = SpeedUnits.Ms; }

	public LocalizationValue this[float val] {
		get {
			// With Kmh, 25 m/s gives 90 km/h. floated stays false here, so ToString prints no
			// decimals.
			return new LocalizationValue() { result = coefficient * val, units = unitsText };
		}
	}
}

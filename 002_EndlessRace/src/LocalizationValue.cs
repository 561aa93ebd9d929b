/*
 * Holds a converted number and its unit label. ToString prints the number alone, with one decimal
 * when floated and none otherwise.
 */
using UnityEngine;

internal struct LocalizationValue {
	public float result;
	public string units;
	public bool floated;

    public override string ToString() {
        return string.Format(floated ? "{0:N1}" : "{0:N0}", result);
    }
}

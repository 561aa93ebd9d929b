/*
 * Text binding whose values are localized through UnitsConverter. The text is rebuilt when units
 * change and when the language changes. Start subscribes to the converter's update event, and
 * OnDestroy removes that handler and unbinds. That way the converter doesn't keep calling a
 * destroyed component.
 */
using System;
using UnityEngine;
using EZData;

public class UnitsLocalizedNguiTextBinding : NguiTextBinding
{

	void Start()
	{
		UnitsConverter.instance.onUnitsUpdate += UpdateText;
	}

	void OnDestroy()
	{
		UnitsConverter.instance.onUnitsUpdate -= UpdateText;
		Unbind();
	}

	protected override void ApplyNewValue(string newValue)
	{
		base.ApplyNewValue(UnitsConverter.instance.LocalizeKey(newValue));
	}

	void OnLocalize(Localization loc)
	{
		UpdateText();
	}

	void UpdateText()
	{
		string text = String.Empty;	
		
		// The first bound type found wins, checked in the order string, int, float, double,
		// decimal, then DateTime. With none bound, an empty string goes on.
		if ( _properties.ContainsKey(typeof(System.String)) ) {
			text = String.Format(LocalizedFormat, ((Property<string>) _properties[typeof(System.String)]).GetValue());
		}
		else if ( _properties.ContainsKey(typeof(System.Int32)) ) {
			text = String.Format(LocalizedFormat, ((Property<int>) _properties[typeof(System.Int32)]).GetValue());
		}
		else if ( _properties.ContainsKey(typeof(System.Single)) ) {
			text = String.Format(LocalizedFormat, ((Property<float>) _properties[typeof(System.Single)]).GetValue());
		}
		else if ( _properties.ContainsKey(typeof(System.Double)) ) {
			text = String.Format(LocalizedFormat, ((Property<double>) _properties[typeof(System.Double)]).GetValue());
		}
		else if ( _properties.ContainsKey(typeof(System.Decimal)) ) {
			text = String.Format(LocalizedFormat, ((Property<Decimal>) _properties[typeof(System.Decimal)]).GetValue());
		}
		else if ( _properties.ContainsKey(typeof(System.DateTime)) ) {
			text = String.Format(LocalizedFormat, ((Property<DateTime>) _properties[typeof(System.DateTime)]).GetValue());
		}
		
		// ApplyNewValue runs the formatted text through LocalizeKey before the base binding shows
		// it.
		this.ApplyNewValue(text);
	}
}

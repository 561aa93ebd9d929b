/*
 * Text binding that passes each bound value through Localization.Localize before showing it, and
 * rebuilds the text when the language changes. On that rebuild it formats the bound value with
 * LocalizedFormat.
 */
using System;
using UnityEngine;
using EZData;

public class LocalizedNguiTextBinding : NguiTextBinding
{
	protected override void ApplyNewValue(string newValue)
	{
		base.ApplyNewValue(Localization.Localize(newValue));
	}

	void OnLocalize(Localization loc)
	{
		string text = String.Empty;	
		
		// The checks run in sequence and each match overwrites text, so if several types are bound
		// the last one in this order, DateTime, wins. If every entry is null, an empty string goes
		// on.
		if ( _properties[typeof(System.String)] != null ) {
			text = String.Format(LocalizedFormat, ((Property<string>) _properties[typeof(System.String)]).GetValue());
		}
		
		if ( _properties[typeof(System.Int32)] != null ) {
			text = String.Format(LocalizedFormat, ((Property<int>) _properties[typeof(System.Int32)]).GetValue());
		}
		
		if ( _properties[typeof(System.Single)] != null ) {
			text = String.Format(LocalizedFormat, ((Property<float>) _properties[typeof(System.Single)]).GetValue());
		}
		
		if ( _properties[typeof(System.Double)] != null ) {
			text = String.Format(LocalizedFormat, ((Property<double>) _properties[typeof(System.Double)]).GetValue());
		}
		
		if ( _properties[typeof(System.Decimal)] != null ) {
			text = String.Format(LocalizedFormat, ((Property<Decimal>) _properties[typeof(System.Decimal)]).GetValue());
		}
		
		if ( _properties[typeof(System.DateTime)] != null ) {
			text = String.Format(LocalizedFormat, ((Property<DateTime>) _properties[typeof(System.DateTime)]).GetValue());
		}
		
		// ApplyNewValue localizes the formatted text before the base binding shows it.
		this.ApplyNewValue(text);
	}
}

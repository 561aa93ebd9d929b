// Stand-in for NData (NguiTextBinding): shows the value at Path, formatted with Format, as the UILabel's text.
using System;
using System.Collections.Generic;
using EZData;

public class NguiTextBinding : NguiBinding
{
	public string Format = "{0}";

	/// <summary>The property found at Path for each value type the binding shows; null for the types not found.</summary>
	protected readonly Dictionary<Type, Property> _properties = new Dictionary<Type, Property>
	{
		{ typeof(string), null }, { typeof(int), null }, { typeof(float), null },
		{ typeof(double), null }, { typeof(decimal), null }, { typeof(DateTime), null },
	};

	protected virtual string LocalizedFormat { get { return Format; } }

	public override void UpdateBinding()
	{
		Unbind();
		NguiDataContext context = GetContext(Path);
		if (context == null) return;
		Property p = context.FindProperty(Path, this);
		if (p != null && _properties.ContainsKey(p.ValueType))
		{
			_properties[p.ValueType] = p;
			p.OnChange += OnChange;
		}
		OnChange();
	}

	protected override void Unbind()
	{
		foreach (Type type in new List<Type>(_properties.Keys))
		{
			if (_properties[type] != null) _properties[type].OnChange -= OnChange;
			_properties[type] = null;
		}
	}

	protected override void OnChange()
	{
		string text = string.Empty;
		foreach (Property p in _properties.Values)
			if (p != null) text = string.Format(LocalizedFormat, p.GetValue());
		ApplyNewValue(text);
	}

	/// <summary>Writes the text to the UILabel on this object.</summary>
	protected virtual void ApplyNewValue(string newValue)
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null) label.text = newValue;
	}
}

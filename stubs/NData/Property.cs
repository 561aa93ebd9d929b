// Stand-in for NData (EZData.Property, Property<T>): a view-model value that raises OnChange when it changes.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace EZData
{
	public abstract class Property
	{
		public event NotifyPropertyChanged OnChange;

		/// <summary>The type of the value (T of Property&lt;T&gt;).</summary>
		public abstract Type ValueType { get; }

		/// <summary>The value as object.</summary>
		public object GetValue() { return GetBoxed(); }

		/// <summary>Sets the value; a string or other convertible is converted to ValueType first (enums by name).</summary>
		public void SetValue(object value)
		{
			if (value != null && !ValueType.IsInstanceOfType(value))
			{
				if (ValueType.IsEnum) value = value is string ? Enum.Parse(ValueType, (string)value, true) : Enum.ToObject(ValueType, value);
				else value = Convert.ChangeType(value, ValueType, CultureInfo.InvariantCulture);
			}
			SetBoxed(value);
		}

		protected abstract object GetBoxed();
		protected abstract void SetBoxed(object value);

		protected void RaiseOnChange()
		{
			if (OnChange != null) OnChange();
		}
	}

	public class Property<T> : Property
	{
		T _value;

		public override Type ValueType { get { return typeof(T); } }

		public new T GetValue() { return _value; }

		/// <summary>Stores the value; OnChange is raised only when it differs from the old one.</summary>
		public void SetValue(T value)
		{
			if (EqualityComparer<T>.Default.Equals(_value, value)) return;
			_value = value;
			RaiseOnChange();
		}

		protected override object GetBoxed() { return _value; }
		protected override void SetBoxed(object value) { SetValue(value == null ? default(T) : (T)value); }
	}
}

/*
 * Bindable row for the statistics screen, holding three strings as EZData properties: the
 * statistic's key as the description, its value formatted for display, and a unit label.
 * StatisticsViewContext builds a fresh set of these on each Show.
 */
using EZData;

namespace EndlessRace.Contexts
{
	public class StatisticsItem : EZData.Context
	{
		private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();

		private readonly EZData.Property<string> _privateValueProperty = new EZData.Property<string>();

		/// <summary>
		/// Unit label from UnitsConverter for distance and speed rows; empty for other rows or when
		/// no converter was found.
		/// </summary>
		private readonly EZData.Property<string> _privateTypeProperty = new EZData.Property<string>();

		public EZData.Property<string> DescriptionProperty
		{
			get
			{
				return this._privateDescriptionProperty;
			}
		}

		public string Description
		{
			get
			{
				return this.DescriptionProperty.GetValue();
			}
			set
			{
				this.DescriptionProperty.SetValue(value);
			}
		}

		public EZData.Property<string> ValueProperty
		{
			get
			{
				return this._privateValueProperty;
			}
		}

		public string Value
		{
			get
			{
				return this.ValueProperty.GetValue();
			}
			set
			{
				this.ValueProperty.SetValue(value);
			}
		}

		public EZData.Property<string> TypeProperty
		{
			get
			{
				return this._privateTypeProperty;
			}
		}

		public string Type
		{
			get
			{
				return this.TypeProperty.GetValue();
			}
			set
			{
				this.TypeProperty.SetValue(value);
			}
		}
	}
}

/*
 * Bindable row for the upgrade category menu, each value held in an EZData property so the view
 * follows its changes. UpgradeSelectTableContext fills these rows, moves IsSelected to the clicked
 * row, and recomputes IsAvailable for level-based parts.
 */
using EZData;

namespace EndlessRace.Contexts
{
	public class UpgradeSelectTableItem : EZData.Context
	{
		/// <summary>
		/// Must match an UpgradeContext.Types member name, since selection parses it into that
		/// enum.
		/// </summary>
		private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();

		/// <summary>
		/// Caption shown with the name; nothing parses it.
		/// </summary>
		private readonly EZData.Property<string> _privateTypeProperty = new EZData.Property<string>();

		/// <summary>
		/// Stub rows are skipped by the selection handler, which does not switch mode for them.
		/// </summary>
		private readonly EZData.Property<bool> _privateIsStubProperty = new EZData.Property<bool>();

		private readonly EZData.Property<bool> _privateIsSelectedProperty = new EZData.Property<bool>();

		/// <summary>
		/// The purchase star for Engine, Transmission, Body and Suspension; it is not recomputed
		/// for any other row.
		/// </summary>
		private readonly EZData.Property<bool> _privateIsAvailableProperty = new EZData.Property<bool>();

		/// <summary>
		/// Button sprite name, set once when the table is filled.
		/// </summary>
		private readonly EZData.Property<string> _privateSpriteProperty = new EZData.Property<string>();

		public EZData.Property<string> NameProperty
		{
			get
			{
				return this._privateNameProperty;
			}
		}

		public string Name
		{
			get
			{
				return this.NameProperty.GetValue();
			}
			set
			{
				this.NameProperty.SetValue(value);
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

		public EZData.Property<bool> IsStubProperty
		{
			get
			{
				return this._privateIsStubProperty;
			}
		}

		public bool IsStub
		{
			get
			{
				return this.IsStubProperty.GetValue();
			}
			set
			{
				this.IsStubProperty.SetValue(value);
			}
		}

		public EZData.Property<bool> IsSelectedProperty
		{
			get
			{
				return this._privateIsSelectedProperty;
			}
		}

		public bool IsSelected
		{
			get
			{
				return this.IsSelectedProperty.GetValue();
			}
			set
			{
				this.IsSelectedProperty.SetValue(value);
			}
		}

		public EZData.Property<bool> IsAvailableProperty
		{
			get
			{
				return this._privateIsAvailableProperty;
			}
		}

		public bool IsAvailable
		{
			get
			{
				return this.IsAvailableProperty.GetValue();
			}
			set
			{
				this.IsAvailableProperty.SetValue(value);
			}
		}

		public EZData.Property<string> SpriteProperty
		{
			get
			{
				return this._privateSpriteProperty;
			}
		}

		public string Sprite
		{
			get
			{
				return this.SpriteProperty.GetValue();
			}
			set
			{
				this.SpriteProperty.SetValue(value);
			}
		}
	}
}

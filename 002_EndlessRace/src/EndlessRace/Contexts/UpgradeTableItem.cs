/*
 * Bindable row of the per-level upgrade table, each value an EZData property that the view
 * observes. UpgradeContext.AddTableItems creates one row per level from the stored bought stage,
 * and the selection and purchase steps read LevelNum, Price, Type and the bought and locked flags
 * back from the selected row.
 */
using EZData;

namespace EndlessRace.Contexts
{
	public class UpgradeTableItem : EZData.Context
	{
		/// <summary>
		/// Zero-based position of the row: level N has LevelNum N - 1, and the purchase adds 1 or 2
		/// to it to get the installed and stored stages.
		/// </summary>
		private readonly EZData.Property<int> _privateLevelNumProperty = new EZData.Property<int>();

		/// <summary>
		/// Display text built as the word Level, a space and the 1-based number.
		/// </summary>
		private readonly EZData.Property<string> _privateLevelProperty = new EZData.Property<string>();

		/// <summary>
		/// True for levels below the stored stage; such rows cannot start a purchase.
		/// </summary>
		private readonly EZData.Property<bool> _privateIsBoughtProperty = new EZData.Property<bool>();

		/// <summary>
		/// True from the stored stage upward when the money covers the one stage price, so it can
		/// be true on locked rows as well.
		/// </summary>
		private readonly EZData.Property<bool> _privateIsAvailableProperty = new EZData.Property<bool>();

		/// <summary>
		/// A localization key such as ENGINE3_NAME, also passed to Localization.Localize as the
		/// confirm dialog text.
		/// </summary>
		private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();

		/// <summary>
		/// Localization key with the same pattern, ending in _DESC.
		/// </summary>
		private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();

		private readonly EZData.Property<string> _privateSpriteProperty = new EZData.Property<string>();

		/// <summary>
		/// Holds the stage price only on the row at the stored stage; every other row has 0.
		/// </summary>
		private readonly EZData.Property<int> _privatePriceProperty = new EZData.Property<int>();

		/// <summary>
		/// True for levels above the stored stage; these rows cannot start a purchase.
		/// </summary>
		private readonly EZData.Property<bool> _privateIsLockedProperty = new EZData.Property<bool>();

		/// <summary>
		/// Number of rows in the table this row belongs to, such as 20 for Engine.
		/// </summary>
		private readonly EZData.Property<int> _privateMaxLevelProperty = new EZData.Property<int>();

		private readonly EZData.Property<UpgradeContext.Types> _privateTypeProperty = new EZData.Property<UpgradeContext.Types>();

		public EZData.Property<int> LevelNumProperty
		{
			get
			{
				return this._privateLevelNumProperty;
			}
		}

		public int LevelNum
		{
			get
			{
				return this.LevelNumProperty.GetValue();
			}
			set
			{
				this.LevelNumProperty.SetValue(value);
			}
		}

		public EZData.Property<string> LevelProperty
		{
			get
			{
				return this._privateLevelProperty;
			}
		}

		public string Level
		{
			get
			{
				return this.LevelProperty.GetValue();
			}
			set
			{
				this.LevelProperty.SetValue(value);
			}
		}

		public EZData.Property<bool> IsBoughtProperty
		{
			get
			{
				return this._privateIsBoughtProperty;
			}
		}

		public bool IsBought
		{
			get
			{
				return this.IsBoughtProperty.GetValue();
			}
			set
			{
				this.IsBoughtProperty.SetValue(value);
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

		public EZData.Property<int> PriceProperty
		{
			get
			{
				return this._privatePriceProperty;
			}
		}

		public int Price
		{
			get
			{
				return this.PriceProperty.GetValue();
			}
			set
			{
				this.PriceProperty.SetValue(value);
			}
		}

		public EZData.Property<bool> IsLockedProperty
		{
			get
			{
				return this._privateIsLockedProperty;
			}
		}

		public bool IsLocked
		{
			get
			{
				return this.IsLockedProperty.GetValue();
			}
			set
			{
				this.IsLockedProperty.SetValue(value);
			}
		}

		public EZData.Property<int> MaxLevelProperty
		{
			get
			{
				return this._privateMaxLevelProperty;
			}
		}

		public int MaxLevel
		{
			get
			{
				return this.MaxLevelProperty.GetValue();
			}
			set
			{
				this.MaxLevelProperty.SetValue(value);
			}
		}

		public EZData.Property<UpgradeContext.Types> TypeProperty
		{
			get
			{
				return this._privateTypeProperty;
			}
		}

		public UpgradeContext.Types Type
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

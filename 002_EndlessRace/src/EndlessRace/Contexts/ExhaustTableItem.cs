/*
 * One row of the exhaust upgrade table as bindable EZData properties. Setting ExhaustPrefab also
 * derives Sprite from it.
 */
using EZData;

namespace EndlessRace.Contexts {
	public class ExhaustTableItem : Context {
		private readonly Property<int> _privateIdProperty = new Property<int>();
		public Property< int > IdProperty { get { return _privateIdProperty; } }
		public int Id { get { return IdProperty.GetValue(); } set { IdProperty.SetValue(value); } }
		
		private readonly Property<string> _privateExhaustPrefabProperty = new Property<string>();
		public Property< string > ExhaustPrefabProperty { get { return _privateExhaustPrefabProperty; } }
		/// <summary>
		/// The prefab string must be non-null and contain "exhaust", since IndexOf gives -1
		/// otherwise and Substring(-1) throws.
		/// </summary>
		public string ExhaustPrefab { get { return ExhaustPrefabProperty.GetValue(); } set { 
				// Keeps the text from "exhaust" onward, for example "cars/exhaust_3" gives
				// "upgrade_small_exhaust_3"; Sprite is set before the prefab value.
				Sprite = "upgrade_small_" + value.Substring( value.IndexOf( "exhaust" ) );
				ExhaustPrefabProperty.SetValue(value); } }
		
		private readonly Property<int> _privatePriceProperty = new Property<int>();
		public Property< int > PriceProperty { get { return _privatePriceProperty; } }
		public int Price { get { return PriceProperty.GetValue(); } set { PriceProperty.SetValue(value); } }
		
		private readonly Property<bool> _privateIsBoughtProperty = new Property<bool>();
		public Property< bool > IsBoughtProperty { get { return _privateIsBoughtProperty; } }
		public bool IsBought { get { return IsBoughtProperty.GetValue(); } set { IsBoughtProperty.SetValue(value); } }
		
		private readonly Property<string> _privateSpriteProperty = new Property<string>();
		public Property< string > SpriteProperty { get { return _privateSpriteProperty; } }
		public string Sprite { get { return SpriteProperty.GetValue(); } set { SpriteProperty.SetValue(value); } }
		
		private readonly Property<bool> _privateIsSelectedProperty = new Property<bool>();
		public Property< bool > IsSelectedProperty { get { return _privateIsSelectedProperty; } }
		public bool IsSelected { get { return IsSelectedProperty.GetValue(); } set { IsSelectedProperty.SetValue(value); } }
	}
}

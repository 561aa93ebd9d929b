/*
 * Wraps one CarBuyedStages value as a bindable EZData property.
 */
using EZData;
using EndlessRace.Cars;

namespace EndlessRace.Contexts {
	public class CarBuyedStagesContext : Context {
		private readonly Property< CarBuyedStages > _privateCarBuyedStagesProperty = new Property< CarBuyedStages >();
		public Property< CarBuyedStages > CarBuyedStagesProperty { get { return _privateCarBuyedStagesProperty; } }
		public CarBuyedStages CarBuyedStages { get { return CarBuyedStagesProperty.GetValue(); } set { CarBuyedStagesProperty.SetValue(value); } }
	}
}

/*
 * Tracks which level-based part is active and syncs the garage stage displays for the upgradable
 * car. UpdateStages copies the bought stages into CarBuyedStagesUI, picks the installed stage of
 * the active part for CarStagesUI, then refreshes the progress bars.
 */
using EndlessRace.Garage.GUI;
using EZData;

namespace EndlessRace.Contexts
{
	using EndlessRace.Cars;
	public class UpgradeTypesViewContext : EZData.Context
	{
		private readonly EZData.Property<UpgradeContext.Types> _privateActiveTypeProperty = new EZData.Property<UpgradeContext.Types>();

		private RootGarage _root;

		public EZData.Property<UpgradeContext.Types> ActiveTypeProperty
		{
			get
			{
				return this._privateActiveTypeProperty;
			}
		}

		public UpgradeContext.Types ActiveType
		{
			get
			{
				return this.ActiveTypeProperty.GetValue();
			}
			set
			{
				this.ActiveTypeProperty.SetValue(value);
			}
		}

		public UpgradeTypesViewContext(RootGarage root)
		{
			this._root = root;
		}

		public void UpdateStages()
		{
			PlayerCar upgradableCar = this._root.PlayerCarUI.UpgradableCar;
			this._root.CarBuyedStagesUI.CarBuyedStages = this._root.ModelCarBuyedStages.QueryStages(upgradableCar);
			CarInstalledUpgrades carInstalledUpgrades = this._root.ModelCarInstalledUpgrades.QueryCurrentllyInstalledUpgrades(upgradableCar);
			// Reads the active type from UpgradeTypesUI on the root. An installed stage of 0 shows
			// as 1, so an engine with nothing installed selects stage 1 while one at 4 selects 4;
			// other types leave SelectedStage as it was.
			switch (this._root.UpgradeTypesUI.ActiveType)
			{
			case UpgradeContext.Types.Engine:
				this._root.CarStagesUI.SelectedStage = ((carInstalledUpgrades.Engine != 0) ? carInstalledUpgrades.Engine : 1);
				break;
			case UpgradeContext.Types.Suspension:
				this._root.CarStagesUI.SelectedStage = ((carInstalledUpgrades.Suspension != 0) ? carInstalledUpgrades.Suspension : 1);
				break;
			case UpgradeContext.Types.Transmission:
				this._root.CarStagesUI.SelectedStage = ((carInstalledUpgrades.Transmission != 0) ? carInstalledUpgrades.Transmission : 1);
				break;
			case UpgradeContext.Types.Body:
				this._root.CarStagesUI.SelectedStage = ((carInstalledUpgrades.Body != 0) ? carInstalledUpgrades.Body : 1);
				break;
			}
			this._root.CarUpgradeProgressBarsUI.UpdateProgressBars();
		}
	}
}

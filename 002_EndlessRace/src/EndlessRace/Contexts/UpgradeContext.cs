/*
 * Drives the per-level upgrade table for the selected car: it builds one row per level of the
 * chosen part, lets the player pick the single buyable row, confirms and charges the purchase, and
 * records the new stages. FillUpgradeTable reads the bought stage and its price from the models
 * and hands them to AddTableItems, which rebuilds Table. Selecting a row runs OnSelectTableItem,
 * then OnBuyUpgradeLevel, then OnInstallUpgradeStage, which writes the bought and installed stages
 * and refills the table. SelectedUpgradableType must already be set, because the install step
 * writes stages under that type.
 */
using EndlessRace.Cars;
using EndlessRace.Garage.GUI;
using EZData;
using System;
using UnityEngine;

namespace EndlessRace.Contexts
{
	public class UpgradeContext : BaseVisibilityContext
	{
		public delegate void OnInstallUpgrade(string car, string type, int level);

		/// <summary>
		/// Member names double as text: ToString builds localization keys and sprite names, and the
		/// category menu parses its row names back into this enum, so renaming a member changes
		/// those strings.
		/// </summary>
		public enum Types
		{
			Engine,
			Transmission,
			Suspension,
			Exhaust,
			Body,
			Wheel,
			Paint,
			Tint,
			License_Plate
		}

		public delegate void OnUpgradesTableItemsLoadedDelegate();

		/// <summary>
		/// Row counts per level-based part; AddTableItems creates exactly this many rows for the
		/// matching type.
		/// </summary>
		public readonly int EngineLvlCount = 20;

		public readonly int SuspensionLvlCount = 10;

		public readonly int TransmissionLvlCount = 10;

		public readonly int BodyLvlCount = 5;

		public UpgradeContext.OnUpgradesTableItemsLoadedDelegate OnUpgradesTableItemsLoaded;

		private readonly EZData.Collection<UpgradeTableItem> _privateTable = new EZData.Collection<UpgradeTableItem>(false);

		private readonly EZData.Property<UpgradeContext.Types> _privateSelectedUpgradableTypeProperty = new EZData.Property<UpgradeContext.Types>();

		private RootGarage _root;

		/// <summary>
		/// Receives the car name, the part type as text and the 1-based level just bought.
		/// </summary>
		public event UpgradeContext.OnInstallUpgrade onInstallUpgrade;

		public EZData.Collection<UpgradeTableItem> Table
		{
			get
			{
				return this._privateTable;
			}
		}

		public EZData.Property<UpgradeContext.Types> SelectedUpgradableTypeProperty
		{
			get
			{
				return this._privateSelectedUpgradableTypeProperty;
			}
		}

		public UpgradeContext.Types SelectedUpgradableType
		{
			get
			{
				return this.SelectedUpgradableTypeProperty.GetValue();
			}
			set
			{
				this.SelectedUpgradableTypeProperty.SetValue(value);
			}
		}

		public UpgradeContext(RootGarage root)
		{
			this._root = root;
			this.Table.OnSelectionChange += new SelectionChangeDelegate(this.OnSelectTableItem);
		}

		/// <summary>
		/// The stored stage is the next level to buy, counted from 1. Other types skip the switch
		/// and leave stage at -1. In that case the table is not rebuilt and no scroll happens.
		/// </summary>
		public void FillUpgradeTable(UpgradeContext.Types type, bool refilling)
		{
			CarBuyedStages carBuyedStages = null;
			StagePrice stagePrice = null;
			int price = 0;
			int stage = -1;
			switch (type)
			{
			case UpgradeContext.Types.Engine:
				carBuyedStages = this._root.ModelCarBuyedStages.QueryStages(this._root.PlayerCarUI.SelectedCar);
				// The price is looked up at the current bought stage; a missing price leaves price
				// at 0.
				stagePrice = this._root.ModelStagePrice.QueryStagePrice(this._root.PlayerCarUI.SelectedCar, carBuyedStages.Engine);
				if (stagePrice != null)
				{
					price = stagePrice.Engine;
				}
				stage = carBuyedStages.Engine;
				this.AddTableItems(type, this.EngineLvlCount, stage, price);
				break;
			case UpgradeContext.Types.Suspension:
				carBuyedStages = this._root.ModelCarBuyedStages.QueryStages(this._root.PlayerCarUI.SelectedCar);
				stagePrice = this._root.ModelStagePrice.QueryStagePrice(this._root.PlayerCarUI.SelectedCar, carBuyedStages.Suspension);
				if (stagePrice != null)
				{
					price = stagePrice.Suspension;
				}
				stage = carBuyedStages.Suspension;
				this.AddTableItems(type, this.SuspensionLvlCount, stage, price);
				break;
			case UpgradeContext.Types.Transmission:
				carBuyedStages = this._root.ModelCarBuyedStages.QueryStages(this._root.PlayerCarUI.SelectedCar);
				stagePrice = this._root.ModelStagePrice.QueryStagePrice(this._root.PlayerCarUI.SelectedCar, carBuyedStages.Transmission);
				if (stagePrice != null)
				{
					price = stagePrice.Transmission;
				}
				stage = carBuyedStages.Transmission;
				this.AddTableItems(type, this.TransmissionLvlCount, stage, price);
				break;
			case UpgradeContext.Types.Body:
				carBuyedStages = this._root.ModelCarBuyedStages.QueryStages(this._root.PlayerCarUI.SelectedCar);
				stagePrice = this._root.ModelStagePrice.QueryStagePrice(this._root.PlayerCarUI.SelectedCar, carBuyedStages.Body);
				if (stagePrice != null)
				{
					price = stagePrice.Body;
				}
				stage = carBuyedStages.Body;
				this.AddTableItems(type, this.BodyLvlCount, stage, price);
				break;
			}
			if (stage >= 0)
			{
				SpringToNextTableItem springToNextTableItem = UnityEngine.Object.FindObjectOfType(typeof(SpringToNextTableItem)) as SpringToNextTableItem;
				// Targets the row whose LevelNum is one below the stored stage: a stored stage of
				// 3 targets index 2, the row labelled Level 3. A stored 21 with 20 engine rows
				// becomes 20 and is clamped to 19. The second argument is true on a first fill and
				// false on a refill after a purchase.
				stage--;
				if (stage >= this.Table.Count)
				{
					stage = this.Table.Count - 1;
				}
				springToNextTableItem.SetTarget(stage, !refilling);
			}
			this._root.ModelPlayerCar.ReloadCarsInSelectMenu();
		}

		public void AddTableItems(UpgradeContext.Types type, int count, int boughtLvl, int price)
		{
			this.Table.Clear();
			// With boughtLvl 3 and count 10, Levels 1 and 2 are bought, Level 3 is the only row
			// neither bought nor locked and carries the price, and Levels 4 to 10 are locked with
			// price 0. IsAvailable compares money with that one price on every row from boughtLvl
			// up, so locked rows can also report available.
			for (int i = 1; i <= count; i++)
			{
				this.Table.Add(new UpgradeTableItem
				{
					LevelNum = i - 1,
					Level = "Level" + " " + i,
					IsBought = (boughtLvl > i),
					IsAvailable = (boughtLvl <= i && price <= this._root.ModelSettings.Money),
					Name = type.ToString().ToUpper() + i + "_NAME",
					Description = type.ToString().ToUpper() + i + "_DESC",
					Sprite = "upgrade_big_" + type.ToString().ToLower(),
					Price = ((boughtLvl == i) ? price : 0),
					IsLocked = (boughtLvl < i),
					MaxLevel = count,
					Type = type
				});
			}
			if (this.OnUpgradesTableItemsLoaded != null)
			{
				this.OnUpgradesTableItemsLoaded();
			}
		}

		private void OnSelectTableItem()
		{
			// Only the row at the bought stage passes this test, since rows below it are bought
			// and rows above it are locked.
			if (this.Table.SelectedItem != null && !this.Table.SelectedItem.IsBought && !this.Table.SelectedItem.IsLocked)
			{
				this.OnBuyUpgradeLevel();
			}
		}

		private void OnBuyUpgradeLevel()
		{
			// Money is checked on every entry, including the re-entry from the confirm callback.
			if (this._root.ModelSettings.Money < this.Table.SelectedItem.Price)
			{
				this._root.NotEnoughMoneyUI.Show();
				return;
			}
			if (this._root.ConfirmDialogUI.IsConfirmed)
			{
				this.OnInstallUpgradeStage();
			}
			else
			{
				this._root.ConfirmDialogUI.Title = Localization.Localize("Do you want to buy upgrade?");
				this._root.ConfirmDialogUI.Text = Localization.Localize(this.Table.SelectedItem.Name);
				this._root.ConfirmDialogUI.Show();
				this._root.ConfirmDialogUI.ButtonConfirmText = "BUY";
				// The dialog calls this method back, so a confirmation passes the money check
				// again before installing.
				this._root.ConfirmDialogUI.OnConfirmedCallback = new ConfirmDialogContext.OnConfirmedDelegate(this.OnBuyUpgradeLevel);
			}
		}

		public void OnInstallUpgradeStage()
		{
			// Money is taken before the stages are written and before the table refill, whose
			// availability flags read the new balance.
			this._root.ModelSettings.Money -= this.Table.SelectedItem.Price;
			int installedStage = this.Table.SelectedItem.LevelNum;
			// For the buyable row LevelNum is the stored stage minus 1, so adding 2 stores the
			// next level to buy: selecting Level 3 (LevelNum 2) stores 4 as bought and 3 as
			// installed. Rows from AddTableItems have LevelNum at most MaxLevel - 1, so the
			// increment below applies to them.
			int boughtStage = installedStage + 2;
			if (this.Table.SelectedItem.LevelNum < this.Table.SelectedItem.MaxLevel)
			{
				installedStage++;
			}
			if (this.onInstallUpgrade != null)
			{
				this.onInstallUpgrade(this._root.PlayerCarUI.SelectedCar.Name, this.Table.SelectedItem.Type.ToString(), this.Table.SelectedItem.LevelNum + 1);
			}
			this._root.ModelCarBuyedStages.QueryUpdateBuyedStage(this._root.PlayerCarUI.UpgradableCar, this.SelectedUpgradableType, boughtStage);
			this._root.ModelCarInstalledUpgrades.QueryUpdateInstalledStage(this._root.PlayerCarUI.UpgradableCar, this.SelectedUpgradableType, installedStage);
			if (this.Table.SelectedItem.Type == UpgradeContext.Types.Engine)
			{
				// Only engine purchases also install a hood, passing the new stored stage.
				this._root.ModelCarHood.InstallHood(this._root.PlayerCarUI.SelectedCar, boughtStage);
			}
			this.CheckForAchievements();
			this._root.CarUpgradeProgressBarsUI.UpdateProgressBars();
			// Refilled with refilling true so the table shows the new stage and the scroll call
			// gets false.
			this.FillUpgradeTable(this.SelectedUpgradableType, true);
			this._root.ModelPlayerCar.ReloadCarsInSelectMenu();
		}

		/// <summary>
		/// Runs every upgrade achievement check after each purchase, passing the selected car to
		/// those that take one.
		/// </summary>
		public void CheckForAchievements()
		{
			this._root.ModelAchievement.UpgradeToMaximumOneParameterOfYourCar(this._root.PlayerCarUI.SelectedCar);
			this._root.ModelAchievement.UpgradeToTheMaximumOneOfYourCar(this._root.PlayerCarUI.SelectedCar);
			this._root.ModelAchievement.UpgradeToTheMaximumAllYourCars();
			this._root.ModelAchievement.UpgradeToTheMaximum2YourCars();
			this._root.ModelAchievement.UpgradeToTheMaximum3YourCars();
			this._root.ModelAchievement.UpgradeAnyCarParameterTo5Stage(this._root.PlayerCarUI.SelectedCar);
			this._root.ModelAchievement.UpgradeAllCarParametersTo5Stage(this._root.PlayerCarUI.SelectedCar);
			this._root.ModelAchievement.UpgradeEngineToMaximumOneOfYourCars(this._root.PlayerCarUI.SelectedCar);
			this._root.ModelAchievement.MakeFirstUpgrade();
		}
	}
}

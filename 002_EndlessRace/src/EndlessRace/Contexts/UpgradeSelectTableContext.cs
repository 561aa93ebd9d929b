/*
 * Builds and handles the menu of upgrade categories for the selected car. FillTable lays out the
 * rows and UpdateStars marks which level-based parts can be bought now; selecting a row either
 * opens a cosmetic panel (paint, tint, wheels, exhaust, plate) or fills and shows the level table
 * through UpgradeContext. Each mode change raises an event carrying the car id and a pedestal
 * state for listeners. Show fills the table and selects the Engine row; Hide raises the Start
 * state and restores the garage buttons and car arrows.
 */
using EndlessRace.Cars;
using EndlessRace.Garage.GUI;
using EZData;
using System;

namespace EndlessRace.Contexts
{
	public class UpgradeSelectTableContext : EZData.Context
	{
		public delegate void OnEnterUpgradeModeDelegate(int carId);

		/// <summary>
		/// The mode events pass the selected car's Id and the FlyToPedestalPoint state matching the
		/// chosen category.
		/// </summary>
		public delegate void OnPaintModeDelegate(int carId, FlyToPedestalPoint.States state);

		public delegate void OnWheelModeDelegate(int carId, FlyToPedestalPoint.States state);

		public delegate void OnExhaustModeDelegate(int carId, FlyToPedestalPoint.States state);

		public delegate void OnTintModeDelegate(int carId, FlyToPedestalPoint.States state);

		public delegate void OnLevelUpgradeDelegate(int carId, FlyToPedestalPoint.States state);

		public delegate void OnNumberChangeDelegate(int carId, FlyToPedestalPoint.States state);

		private readonly RootGarage _root;

		private readonly EZData.Collection<UpgradeSelectTableItem> _privateTable = new EZData.Collection<UpgradeSelectTableItem>(false);

		private readonly EZData.Property<bool> _privateIsVisibleProperty = new EZData.Property<bool>();

		public event UpgradeSelectTableContext.OnEnterUpgradeModeDelegate OnEnterUpgradeMode;

		public event UpgradeSelectTableContext.OnPaintModeDelegate OnPaintMode;

		public event UpgradeSelectTableContext.OnWheelModeDelegate OnWheelMode;

		public event UpgradeSelectTableContext.OnExhaustModeDelegate OnExhaustMode;

		public event UpgradeSelectTableContext.OnTintModeDelegate OnTintMode;

		public event UpgradeSelectTableContext.OnLevelUpgradeDelegate OnLevelUpgrade;

		public event UpgradeSelectTableContext.OnNumberChangeDelegate OnNumberMode;

		public EZData.Collection<UpgradeSelectTableItem> Table
		{
			get
			{
				return this._privateTable;
			}
		}

		public EZData.Property<bool> IsVisibleProperty
		{
			get
			{
				return this._privateIsVisibleProperty;
			}
		}

		public bool IsVisible
		{
			get
			{
				return this.IsVisibleProperty.GetValue();
			}
			set
			{
				this.IsVisibleProperty.SetValue(value);
			}
		}

		public UpgradeSelectTableContext(RootGarage root)
		{
			this._root = root;
			this.Table.OnSelectionChange += new SelectionChangeDelegate(this.OnSelectTableItem);
		}

		/// <summary>
		/// Every Name must equal an UpgradeContext.Types member, because OnSelectTableItem parses
		/// it; Type is only a caption. Row 0 is always Engine, which Show relies on when it selects
		/// index 0.
		/// </summary>
		public void FillTable()
		{
			this.Table.Clear();
			// The four level-based rows start unavailable, with Engine selected; UpdateStars below
			// sets their real availability.
			this.Table.Add(new UpgradeSelectTableItem
			{
				Name = "Engine",
				Type = "Horse power",
				Sprite = "button_upgrade_1_engine",
				IsAvailable = false,
				IsSelected = true
			});
			this.Table.Add(new UpgradeSelectTableItem
			{
				Name = "Transmission",
				Type = "Quick gearchange",
				Sprite = "button_upgrade_2_transmission",
				IsAvailable = false
			});
			this.Table.Add(new UpgradeSelectTableItem
			{
				Name = "Body",
				Type = "Weight",
				Sprite = "button_upgrade_3_body",
				IsAvailable = false
			});
			this.Table.Add(new UpgradeSelectTableItem
			{
				Name = "Suspension",
				Type = "Steering",
				Sprite = "button_upgrade_4_suspension",
				IsAvailable = false
			});
			this.Table.Add(new UpgradeSelectTableItem
			{
				Name = "Paint",
				Type = "Colors",
				Sprite = "button_upgrade_5_paint"
			});
			// The tint and exhaust rows are left out for this one car name, giving 7 rows instead
			// of 9.
			if (this._root.PlayerCarUI.SelectedCar.Name != "lord_hellfire")
			{
				this.Table.Add(new UpgradeSelectTableItem
				{
					Name = "Tint",
					Type = "Styling",
					Sprite = "button_upgrade_6_tint"
				});
			}
			this.Table.Add(new UpgradeSelectTableItem
			{
				Name = "Wheel",
				Type = "Elegance",
				Sprite = "button_upgrade_7_wheels"
			});
			if (this._root.PlayerCarUI.SelectedCar.Name != "lord_hellfire")
			{
				this.Table.Add(new UpgradeSelectTableItem
				{
					Name = "Exhaust",
					Type = "Fineness",
					Sprite = "button_upgrade_8_exhaust"
				});
			}
			this.Table.Add(new UpgradeSelectTableItem
			{
				Name = "License_Plate",
				Type = "Fineness",
				Sprite = "button_upgrade_9_number"
			});
			this.UpdateStars();
		}

		/// <summary>
		/// The star needs all of these: the car is bought, a price exists for the next stage, the
		/// stage is below its cap (20 for Engine, 10 for the others), and that price is not above
		/// the player's money.
		/// </summary>
		private void UpdateStars()
		{
			CarBuyedStages carBuyedStages = this._root.ModelCarBuyedStages.QueryStages(this._root.PlayerCarUI.SelectedCar);
			// Rows are matched by Name; rows other than the four level-based parts keep whatever
			// IsAvailable they already have.
			foreach (UpgradeSelectTableItem item in this.Table.Items)
			{
				string name = item.Name;
				if (name != null)
				{
					if (!(name == "Engine"))
					{
						if (!(name == "Transmission"))
						{
							if (!(name == "Body"))
							{
								if (name == "Suspension")
								{
									// The star looks up the price at the stored stage plus 1; with
									// Suspension stored at 10 the cap check fails and the star is
									// off whatever the price.
									StagePrice stagePrice = this._root.ModelStagePrice.QueryStagePrice(this._root.PlayerCarUI.SelectedCar, carBuyedStages.Suspension + 1);
									item.IsAvailable = this._root.PlayerCarUI.SelectedCar.IsBought && stagePrice != null && carBuyedStages.Suspension < 10 && stagePrice.Suspension <= this._root.ModelSettings.Money;
								}
							}
							else
							{
								StagePrice stagePrice = this._root.ModelStagePrice.QueryStagePrice(this._root.PlayerCarUI.SelectedCar, carBuyedStages.Body + 1);
								item.IsAvailable = this._root.PlayerCarUI.SelectedCar.IsBought && stagePrice != null && carBuyedStages.Body < 10 && stagePrice.Body <= this._root.ModelSettings.Money;
							}
						}
						else
						{
							StagePrice stagePrice = this._root.ModelStagePrice.QueryStagePrice(this._root.PlayerCarUI.SelectedCar, carBuyedStages.Transmission + 1);
							item.IsAvailable = this._root.PlayerCarUI.SelectedCar.IsBought && stagePrice != null && carBuyedStages.Transmission < 10 && stagePrice.Transmission <= this._root.ModelSettings.Money;
						}
					}
					else
					{
						StagePrice stagePrice = this._root.ModelStagePrice.QueryStagePrice(this._root.PlayerCarUI.SelectedCar, carBuyedStages.Engine + 1);
						item.IsAvailable = this._root.PlayerCarUI.SelectedCar.IsBought && stagePrice != null && carBuyedStages.Engine < 20 && stagePrice.Engine <= this._root.ModelSettings.Money;
					}
				}
			}
		}

		private void OnSelectTableItem()
		{
			// Null selections and stub rows are ignored, but the stars at the end are still
			// refreshed.
			if (this.Table.SelectedItem != null && !this.Table.SelectedItem.IsStub)
			{
				// Clearing every row first leaves a single row highlighted.
				this.UselectAllItems();
				this.Table.SelectedItem.IsSelected = true;
				this._root.CarUpgradeProgressBarsUI.UpdateProgressBars();
				// Enum.Parse throws if a row Name is not a member name of UpgradeContext.Types.
				UpgradeContext.Types type = (UpgradeContext.Types)Enum.Parse(typeof(UpgradeContext.Types), this.Table.SelectedItem.Name);
				switch (type)
				{
				case UpgradeContext.Types.Paint:
					if (this.OnPaintMode != null)
					{
						this.OnPaintMode(this._root.PlayerCarUI.SelectedCar.Id, FlyToPedestalPoint.States.Paint);
                    }
					this._root.PaintUI.Show();
					break;
				case UpgradeContext.Types.Tint:
					if (this.OnTintMode != null)
					{
						this.OnTintMode(this._root.PlayerCarUI.SelectedCar.Id, FlyToPedestalPoint.States.Tint);
                    }
					this._root.TintUI.Show();
					break;
				case UpgradeContext.Types.Wheel:
					if (this.OnWheelMode != null)
					{
						this.OnWheelMode(this._root.PlayerCarUI.SelectedCar.Id, FlyToPedestalPoint.States.Wheel);
                    }
					this._root.WheelsUI.Show();
					break;
				case UpgradeContext.Types.Exhaust:
					if (this.OnExhaustMode != null)
					{
						this.OnExhaustMode(this._root.PlayerCarUI.SelectedCar.Id, FlyToPedestalPoint.States.Exhaust);
                    }
					this._root.ExhaustUI.Show();
					break;
				case UpgradeContext.Types.License_Plate:
					if (this.OnNumberMode != null)
					{
						this.OnNumberMode(this._root.PlayerCarUI.SelectedCar.Id, FlyToPedestalPoint.States.Number);
                    }
					this._root.NumberUI.Show();
					break;
				// Engine, Transmission, Body and Suspension land here: the cosmetic panels are
				// hidden, the level table is filled for the type, and it is shown if it was
				// hidden.
				default:
					this._root.PaintUI.Hide();
					this._root.TintUI.Hide();
					this._root.ExhaustUI.Hide();
					this._root.WheelsUI.Hide();
					this._root.NumberUI.Hide();
					this._root.UpgradeTypesUI.ActiveType = type;
					if (this.OnLevelUpgrade != null)
					{
						this.OnLevelUpgrade(this._root.PlayerCarUI.SelectedCar.Id, FlyToPedestalPoint.States.Start);
					}
					this._root.UpgradeUI.FillUpgradeTable(type, false);
					// Set after the fill, which uses its type argument; the later purchase reads
					// this property to decide which stage to write.
					this._root.UpgradeUI.SelectedUpgradableType = type;
					if (!this._root.UpgradeUI.IsVisible)
					{
						this._root.UpgradeUI.Show();
					}
					break;
				}
			}
			this.UpdateStars();
		}

		/// <summary>
		/// Also recomputes the stars, so they run again when OnSelectTableItem finishes.
		/// </summary>
		private void UselectAllItems()
		{
			foreach (UpgradeSelectTableItem item in this.Table.Items)
			{
				item.IsSelected = false;
			}
			this.UpdateStars();
		}

		public void Show()
		{
			if (this.OnEnterUpgradeMode != null)
			{
				// Listeners hear about upgrade mode before the camera switches and the table is
				// built.
				this.OnEnterUpgradeMode(this._root.PlayerCarUI.SelectedCar.Id);
			}
			this._root.ModelSwitchCameraSurvayMode.SwitchToModes();
			this.FillTable();
			// Row 0 is Engine, so the direct handler call fills and shows the engine level table;
			// IsVisible is raised last, after the content is ready.
			this.Table.SelectItem(0);
			this.OnSelectTableItem();
			this.IsVisible = true;
		}

		public void Hide()
		{
			if (this.OnLevelUpgrade != null)
			{
				// Leaving the menu raises the same Start state as picking a level-based part.
				this.OnLevelUpgrade(this._root.PlayerCarUI.SelectedCar.Id, FlyToPedestalPoint.States.Start);
			}
			this.IsVisible = false;
			this._root.ActionButtonsUI.Show();
			this._root.PlayerCarUI.ShowArrows();
		}
	}
}

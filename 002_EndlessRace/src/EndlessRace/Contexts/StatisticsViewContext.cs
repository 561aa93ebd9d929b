/*
 * Presents the player's stored statistics as a list of StatisticsItem rows. Each Show rebuilds the
 * list from the statistics model before the view becomes visible, and each Hide notifies an
 * optional listener before hiding.
 */
using EndlessRace.Garage.GUI;
using EZData;
using UnityEngine;

namespace EndlessRace.Contexts
{
	public class StatisticsViewContext : BaseVisibilityContext
	{
		public delegate void OnStatisticsHideDelegate();

		private readonly EZData.Collection<StatisticsItem> _privateStatisticsTable = new EZData.Collection<StatisticsItem>(false);

		public StatisticsViewContext.OnStatisticsHideDelegate OnStatisticsHide;

		private RootGarage _root;

		/// <summary>
		/// Found once in the scene at construction; when none exists, every value is shown as its
		/// raw ToString with no unit.
		/// </summary>
		private UnitsConverter units;

		public EZData.Collection<StatisticsItem> StatisticsTable
		{
			get
			{
				return this._privateStatisticsTable;
			}
		}

		public StatisticsViewContext(RootGarage rootGarage)
		{
			this._root = rootGarage;
			this.units = (Object.FindObjectOfType(typeof(UnitsConverter)) as UnitsConverter);
		}

		public override void Show()
		{
			// The rebuild comes first so the rows are current by the time the view appears.
			this.UpdateTable();
			base.Show();
		}

		public override void Hide()
		{
			if (this.OnStatisticsHide != null)
			{
				this.OnStatisticsHide();
			}
			base.Hide();
		}

		private void UpdateTable()
		{
			// Cleared each time, so repeated Show calls do not pile up duplicate rows; rows follow
			// the order QueryAll returns.
			this.StatisticsTable.Clear();
			PlayerStatistics[] statistics = this._root.ModelStatistics.QueryAll<PlayerStatistics>().ToArray();
			for (int i = 0; i < statistics.Length; i++)
			{
				PlayerStatistics playerStatistics = statistics[i];
				StatisticsItem statisticsItem = new StatisticsItem();
				statisticsItem.Description = playerStatistics.Key;
				statisticsItem.Type = string.Empty;
				if (this.units != null)
				{
					// Distance and speed go through the converter, which returns the formatted
					// number and fills the unit through its out parameter; any other type keeps
					// the raw value and an empty unit.
					switch (playerStatistics.Type)
					{
					case PlayerStatistics.Types.Distance:
					{
						string type;
						statisticsItem.Value = this.units.LocalizeDistance(playerStatistics.Value, out type);
						statisticsItem.Type = type;
						break;
					}
					case PlayerStatistics.Types.Speed:
					{
						string type;
						statisticsItem.Value = this.units.LocalizeSpeed(playerStatistics.Value, out type);
						statisticsItem.Type = type;
						break;
					}
					default:
						statisticsItem.Value = playerStatistics.Value.ToString();
						break;
					}
				}
				else
				{
					statisticsItem.Value = playerStatistics.Value.ToString();
				}
				this.StatisticsTable.Add(statisticsItem);
			}
		}
	}
}

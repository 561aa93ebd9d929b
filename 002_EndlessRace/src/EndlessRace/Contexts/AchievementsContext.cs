/*
 * Backs the achievements screen. Six category checkboxes each refill the table on change.
 * FillTable queries PlayerAchievement records by their Type column for the checked categories and
 * turns each into an AchievementsItem row. Mine narrows the rows to achieved ones. Show resets the
 * filters before filling, and Hide notifies OnAchievementsHide before hiding.
 */
using System;
using System.Collections.Generic;
using EZData;
using EndlessRace.Common;

namespace EndlessRace.Contexts {
	public class AchievementsContext : BaseVisibilityContext {
		public delegate void OnAchievementsHideDelegate();
		/// <summary>
		/// Invoked by Hide before the base hide runs.
		/// </summary>
		public OnAchievementsHideDelegate OnAchievementsHide;
		
		private readonly IRootCommonContext _root;
		public AchievementsContext( IRootCommonContext root ) {
			_root = root;

			// Each category toggle refills the table through FillTable.
			BonusesCheckedProperty.OnChange += FillTable;
			CommonCheckedProperty.OnChange += FillTable;
			DrivingCheckedProperty.OnChange += FillTable;
			GarageCheckedProperty.OnChange += FillTable;
			OnTheWayCheckedProperty.OnChange += FillTable;
			MineCheckedProperty.OnChange += FillTable;
		}
		
		private readonly Collection<AchievementsItem> _privateAchievementsTable = new Collection< AchievementsItem >(false);
		public Collection< AchievementsItem > AchievementsTable { get { return _privateAchievementsTable; } }
		
		private readonly Property<bool> _privateBonusesCheckedProperty = new Property<bool>();
		public Property< bool > BonusesCheckedProperty { get { return _privateBonusesCheckedProperty; } }
		public bool BonusesChecked { get { return BonusesCheckedProperty.GetValue(); } set { BonusesCheckedProperty.SetValue(value); } }
		
		private readonly Property<bool> _privateCommonCheckedProperty = new Property<bool>();
		public Property< bool > CommonCheckedProperty { get { return _privateCommonCheckedProperty; } }
		public bool CommonChecked { get { return CommonCheckedProperty.GetValue(); } set { CommonCheckedProperty.SetValue(value); } }
		
		private readonly Property<bool> _privateDrivingCheckedProperty = new Property<bool>();
		public Property< bool > DrivingCheckedProperty { get { return _privateDrivingCheckedProperty; } }
		public bool DrivingChecked { get { return DrivingCheckedProperty.GetValue(); } set { DrivingCheckedProperty.SetValue(value); } }
		
		private readonly Property<bool> _privateGarageCheckedProperty = new Property<bool>();
		public Property< bool > GarageCheckedProperty { get { return _privateGarageCheckedProperty; } }
		public bool GarageChecked { get { return GarageCheckedProperty.GetValue(); } set { GarageCheckedProperty.SetValue(value); } }
		
		private readonly Property<bool> _privateOnTheWayCheckedProperty = new Property<bool>();
		public Property< bool > OnTheWayCheckedProperty { get { return _privateOnTheWayCheckedProperty; } }
		public bool OnTheWayChecked { get { return OnTheWayCheckedProperty.GetValue(); } set { OnTheWayCheckedProperty.SetValue(value); } }
		
		private readonly Property<bool> _privateMineCheckedProperty = new Property<bool>();
		public Property< bool > MineCheckedProperty { get { return _privateMineCheckedProperty; } }
		public bool MineChecked { get { return MineCheckedProperty.GetValue(); } set { MineCheckedProperty.SetValue(value); } }
		
		/// <summary>
		/// Set true after every fill so the bound view knows to lay out the new rows.
		/// </summary>
		private readonly Property<bool> _privateIsTableRepositionProperty = new Property<bool>();
		public Property< bool > IsTableRepositionProperty { get { return _privateIsTableRepositionProperty; } }
		public bool IsTableReposition { get { return IsTableRepositionProperty.GetValue(); } set { IsTableRepositionProperty.SetValue(value); } }
		
		private readonly Property<string> _privateTextProperty = new Property<string>();
		public Property< string > TextProperty { get { return _privateTextProperty; } }
		public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }

		public override void Show() {
			// Resets the filters to every category except Mine, then fills explicitly, so the
			// table is current even if no property change fired.
			BonusesChecked = true;
			CommonChecked = true;
			DrivingChecked = true;
			GarageChecked = true;
			OnTheWayChecked = true;
			MineChecked = false;
			FillTable();
			base.Show();
		}

		public override void Hide() {
			if ( OnAchievementsHide != null ) {
				OnAchievementsHide();
			}
			base.Hide();
		}

		/// <summary>
		/// Guards FillTable against re-entry while it is clearing and adding rows.
		/// </summary>
		bool IsFillingTable;
		
		public void FillTable() {
			// With every box unchecked it returns and leaves the previous rows in place.
			if ( IsFillingTable || ( !BonusesChecked && !CommonChecked && !DrivingChecked && 
			                        !GarageChecked && !OnTheWayChecked && !MineChecked ) )
				return;
			
			IsFillingTable = true;
			AchievementsTable.Clear();
			
			// One slot per checkbox; unchecked categories keep their empty slot, and the sixth
			// slot is never assigned.
			string[] achTypes = { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
			if ( BonusesChecked ) {
				achTypes[ 0 ] = "Bonuses";
			}
			if ( CommonChecked ) {
				achTypes[ 1 ] = "Common";
			}
			if ( DrivingChecked ) {
				achTypes[ 2 ] = "Driving";
			}
			if ( GarageChecked ) {
				achTypes[ 3 ] = "Garage";
			}
			if ( OnTheWayChecked ) {
				achTypes[ 4 ] = "On the way";
			}
			
			List< PlayerAchievement > achList = _root.ModelAchievement.QueryRecordsByColumnValues< PlayerAchievement >( "Type", 
			                                                                                                           achTypes );
			
			foreach ( PlayerAchievement achievement in achList ) {
				// Mine is a filter over the other categories rather than a category of its own.
				if ( MineChecked && !achievement.IsAchieved() )
					continue;
				// Text keys come from the achievement key, for example key "first_race" gives
				// description key "first_race_desc".
				AchievementsTable.Add( new AchievementsItem {
					Name = achievement.Key,
					Description = achievement.Key + "_desc",
					IsAchieved = achievement.IsAchieved(),
					Sprite = achievement.Key,
					Reward = achievement.Reward
				} );
			}
			IsTableReposition = true;
			IsFillingTable = false;
		}
	}
}

/*
 * Abstract garage screen for buying visual upgrades. Subclasses fill Table in UpdateTable and
 * handle purchases in OnBuySuccess and OnItemBought, while the base ties selection changes to
 * OnBuy between Show and Hide. Selecting an unbought item checks money first. It then either buys
 * at once, if the shared confirm dialog is confirmed, or opens that dialog with OnBuy as its
 * callback. Selecting a bought item goes to OnItemBought.
 */
using UnityEngine;
using EZData;
using EndlessRace;
using EndlessRace.Garage;
using EndlessRace.Garage.GUI;

namespace EndlessRace.Contexts
{
    public abstract class BaseVisualUpgradeContext : BaseVisibilityContext
    {
		protected RootGarage _root;
		
		protected BaseVisualUpgradeContext(RootGarage root)
		{
			_root = root;
		}

		protected abstract void UpdateTable();
		protected abstract void OnBuySuccess();
		protected abstract void OnItemBought();

		private readonly Collection<VisualUpgradeTableItem> _privateTable = new Collection<VisualUpgradeTableItem>(false);

		public Collection<VisualUpgradeTableItem> Table
		{
			get { return _privateTable; }
		}

		public override void Show()
		{	
			UpdateTable();
			Table.OnSelectionChange += OnBuy;
			base.Show();
        }
		
        public void OnBuy()
        {
			if(Table.SelectedItem!=null) {
				if (!Table.SelectedItem.IsBought)
	            {
					int price = Table.SelectedItem.Price;
					
					if( _root.ModelSettings.Money < price )
					{
						_root.NotEnoughMoneyUI.Show();
						return;
					}
	                
	                // OnBuy comes back here through the dialog callback. After confirmation it
	                // deducts the price, lets the subclass apply the item, refreshes the table and
	                // records the first-upgrade achievement.
	                if ( _root.ConfirmDialogUI.IsConfirmed)
	                {
	                    _root.ModelSettings.Money -= price;
						OnBuySuccess();
	                    UpdateTable();
						_root.ModelAchievement.MakeFirstUpgrade();
	                }
	                else
	                {
						_root.ConfirmDialogUI.Title = Localization.Localize("Do you want to proceed?");
						_root.ConfirmDialogUI.Text = Localization.Localize("Do you want to buy?");
						_root.ConfirmDialogUI.IsVisible = true;
	                    _root.ConfirmDialogUI.OnConfirmedCallback=OnBuy;
	                }
	            }else{
					OnItemBought();
	            }
			}
        }

		public override void Hide()
		{
			Table.OnSelectionChange -= OnBuy;
			base.Hide();
		}
    }
}

/*
 * Drives the garage tint panel. It lists the selected car's tints, previews a tint when a row is
 * selected and buys tints through the shared confirm dialog. Show closes the other garage panels,
 * rebinds the selection handler and refills the table from ModelCarTint. Hide puts the car's
 * active material back, so an unbought preview does not stay on the car. A purchase deducts money,
 * marks the tint bought and active, reports achievements and refills the table.
 */
using System.Collections.Generic;
using EndlessRace.Garage.GUI;

namespace EndlessRace.Contexts
{
    public class CarTintContext : BaseVisibilityContext
    {
        private readonly RootGarage _root;

        /// <summary>
        /// Rows bound to the panel. FillTable clears and rebuilds them, so row objects do not
        /// survive a refill.
        /// </summary>
        private readonly EZData.Collection<CarTintTableItem> _privateTable =
            new EZData.Collection<CarTintTableItem>(false);

        public CarTintContext (RootGarage root)
        {
            _root = root;
        }

        public EZData.Collection<CarTintTableItem> Table
        {
            get { return _privateTable; }
        }

        public override void Show ()
        {
            // Auto close another ui
            if (_root.UpgradeUI.IsVisible)
            {
                _root.UpgradeUI.Hide();
            }

            if (_root.PaintUI.IsVisible)
            {
                _root.PaintUI.Hide();
            }

            if (_root.ExhaustUI.IsVisible)
            {
                _root.ExhaustUI.Hide();
            }

            if (_root.WheelsUI.IsVisible)
            {
                _root.WheelsUI.Hide();
            }

            if (_root.NumberUI.IsVisible)
            {
                _root.NumberUI.Hide();
            }

            // Removing the handler before adding it keeps a single subscription, however many
            // times Show runs.
            Table.OnSelectionChange -= OnTintSelected;
            Table.OnSelectionChange += OnTintSelected;
            FillTable();
            base.Show();
        }

        public override void Hide ()
        {
            // Undoes any preview left by OnTintSelected by restoring the car's active tint before
            // the panel closes.
            _root.ModelCarTint.ChangeMaterialToActive (_root.PlayerCarUI.SelectedCar);
            base.Hide();
        }

        public void FillTable ()
        {
            Table.Clear();
            List<Cars.CarTint> tints = _root.ModelCarTint.QueryAllCarTints (_root.PlayerCarUI.SelectedCar.Id);
            foreach (var tint in tints)
            {
                // Channels are stored as 0–255 and Unity colors take 0–1, so R=255, G=128, B=0
                // becomes (1, about 0.502, 0). IsSelected starts equal to IsActive, so the active
                // tint is highlighted on open.
                Table.Add (new CarTintTableItem
                           {
                               Name = tint.Name,
                               Color = new UnityEngine.Color (tint.R / 255f, tint.G / 255f, tint.B / 255f),
                               IsBought = tint.IsBought,
                               Price = tint.Price,
                               IsActive = tint.IsActive,
                               IsSelected = tint.IsActive
                           });
            }
        }

        /// <summary>
        /// Clears every row's highlight. A bought tint becomes the active one in the model, and any
        /// chosen tint is previewed on the car. An unbought tint is only shown until Hide reverts
        /// it.
        /// </summary>
        private void OnTintSelected ()
        {
            if (Table.SelectedItem != null)
            {
                foreach (var item in Table.Items)
                {
                    item.IsSelected = false;
                }

                if (Table.SelectedItem.IsBought)
                {
                    _root.ModelCarTint.UpdateActive (_root.PlayerCarUI.SelectedCar.Id, Table.SelectedItem.Name, true);
                }

                _root.ModelCarTint.ChangeMaterial (_root.PlayerCarUI.SelectedCar.Name, Table.SelectedItem.Name);

                Table.SelectedItem.IsSelected = true;
            }
        }

        /// <summary>
        /// One purchase takes two calls. With IsConfirmed false, it fills and shows the confirm
        /// dialog and registers itself as the callback. On a later call with IsConfirmed true it
        /// completes the buy. The money check runs on both calls.
        /// </summary>
        public void OnBuyTableItem ()
        {
            if (Table.SelectedItem.Price > _root.ModelSettings.Money)
            {
                _root.NotEnoughMoneyUI.Show();
                return;
            }

            if (_root.ConfirmDialogUI.IsConfirmed)
            {
                OnBuyTintConfirmed();
            }
            else
            {
                _root.ConfirmDialogUI.Title = Localization.Localize ("Do you want to buy upgrade?");
                _root.ConfirmDialogUI.Text = Localization.Localize (Table.SelectedItem.Name);
                _root.ConfirmDialogUI.Show();
                _root.ConfirmDialogUI.ButtonConfirmText = "BUY";
                _root.ConfirmDialogUI.OnConfirmedCallback = OnBuyTableItem;
            }
        }

        /// <summary>
        /// Charges the price, applies the tint and records it as bought and active. The achievement
        /// model then checks its conditions, and FillTable rebuilds the rows from the updated data.
        /// </summary>
        private void OnBuyTintConfirmed ()
        {
            _root.ModelSettings.Money -= Table.SelectedItem.Price;
            _root.ModelCarTint.ChangeMaterial (_root.PlayerCarUI.SelectedCar.Name, Table.SelectedItem.Name);
            _root.ModelCarTint.BuyAndSetActive (_root.PlayerCarUI.SelectedCar.Id, Table.SelectedItem.Name);
            // Achievement
            _root.ModelAchievement.MakeFirstUpgrade();
            _root.ModelAchievement.TintYourCar();
            _root.ModelAchievement.TintYourCarWithGradientTint(Table.SelectedItem.Name);
            _root.ModelAchievement.TintAllOfYourCars();
            FillTable();
        }
    }
}

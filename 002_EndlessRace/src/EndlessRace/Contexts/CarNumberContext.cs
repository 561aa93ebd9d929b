/*
 * Backs the license-plate panel: Show hides the other garage panels, focuses the plate input
 * through UICarNumberController and refreshes the shown number, and Hide refreshes it again on
 * close. Buying a plate charges Configs.LicensePlatePrice after the shared confirm dialog and then
 * saves the entered number.
 */
using UnityEngine;
using EndlessRace.Garage.GUI;

namespace EndlessRace.Contexts
{
    public class CarNumberContext : BaseVisibilityContext
    {
        private RootGarage _root;

        public CarNumberContext(RootGarage root)
        {
            _root = root;
        }

        public override void Show()
        {
            if (_root.UpgradeUI.IsVisible)
                _root.UpgradeUI.Hide();

            if (_root.PaintUI.IsVisible)
                _root.PaintUI.Hide();

            if (_root.ExhaustUI.IsVisible)
                _root.ExhaustUI.Hide();

            if (_root.WheelsUI.IsVisible)
                _root.WheelsUI.Hide();

            if (_root.TintUI.IsVisible)
                _root.TintUI.Hide();

            if (_root.NumberUI.IsVisible)
                _root.NumberUI.Hide();

            UICarNumberController.Instance.CarNumberInput.selected = true;
            UICarNumberController.Instance.SetCarNumber();
            base.Show();
        }

        public override void Hide()
        {
            UICarNumberController.Instance.SetCarNumber();
            base.Hide();
        }

        public void OnBuyNumber()
        {
            // An unchanged number costs nothing: the method returns without a dialog.
            if (UICarNumberController.Instance.IsNumbersIdentical)
            {
                return;
            }

            if (Configs.LicensePlatePrice > _root.ModelSettings.Money)
            {
                _root.NotEnoughMoneyUI.Show();
                return;
            }

            if (_root.ConfirmDialogUI.IsConfirmed)
            {
                OnSuccessBuy();
            } else
            {
                _root.ConfirmDialogUI.Title = Localization.Localize("Do you want to buy upgrade?");
                _root.ConfirmDialogUI.Text = Localization.Localize("License_Plate");
                _root.ConfirmDialogUI.Show();
                _root.ConfirmDialogUI.ButtonConfirmText = "BUY";
                // Confirming calls this method again, so the identical-number and money checks
                // both repeat before OnSuccessBuy runs.
                _root.ConfirmDialogUI.OnConfirmedCallback = OnBuyNumber;
            }
        }

        private void OnSuccessBuy()
        {
            // Deducts the same configured price that OnBuyNumber checked, then saves the entered
            // plate.
            _root.ModelSettings.Money = _root.ModelSettings.Money - Configs.LicensePlatePrice;
            UICarNumberController.Instance.SaveCarNumber();
        }
    }
}

/*
 * Drives the garage exhaust panel: it lists the exhaust records of the currently selected car as
 * bindable rows, installs or previews an exhaust when a row is selected, and handles buying one.
 * Show hides the other garage panels and rebuilds the rows from ModelCarExhaust. Selecting a row
 * installs a bought exhaust and shows any exhaust on the car, and Hide restores the active exhaust
 * so an unbought preview does not stay. Buying passes a money check and the shared confirm dialog,
 * then marks the record bought, installs it and rebuilds the table.
 */
using UnityEngine;
using EZData;
using EndlessRace.Cars;
using EndlessRace.Garage.GUI;

namespace EndlessRace.Contexts
{
    public class CarExhaustContext: BaseVisibilityContext
    {
        private readonly RootGarage _root;

        /// <summary>
        /// Rows bound to the UI; the field is readonly and is only cleared and refilled, so the
        /// selection handler attached in the constructor stays attached.
        /// </summary>
        private readonly Collection<ExhaustTableItem> _privateTable = new Collection<ExhaustTableItem>(false);

        public CarExhaustContext(RootGarage root)
        {
            // Subscribing before _root is assigned works because the handler reads _root only on
            // later selection changes, not during construction.
            Table.OnSelectionChange += OnExhaustSelected;
            _root = root;
        }

        public Collection<ExhaustTableItem> Table
        {
            get { return _privateTable; }
        }

        public override void Show()
        {
            if (_root.UpgradeUI.IsVisible)
            {
                _root.UpgradeUI.Hide();
            }
            if (_root.TintUI.IsVisible)
            {
                _root.TintUI.Hide();
            }
            if (_root.PaintUI.IsVisible)
            {
                _root.PaintUI.Hide();
            }
            if (_root.WheelsUI.IsVisible)
            {
                _root.WheelsUI.Hide();
            }
            if (_root.NumberUI.IsVisible)
            {
                _root.NumberUI.Hide();
            }

            // The table is refilled before base.Show, so the panel appears with the selected car's
            // current exhausts and installed flags.
            FillTable();
            base.Show();
        }

        public void OnBuyTableItem()
        {
            var selectedItem = Table.SelectedItem;
            // This check also runs on the confirmed re-entry, so money spent between the two calls
            // is caught.
            if (selectedItem.Price > _root.ModelSettings.Money)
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
                _root.ConfirmDialogUI.Text = Localization.Localize("Exhaust_info") + " " + Table.SelectedItem.Id;
                _root.ConfirmDialogUI.Show();
                _root.ConfirmDialogUI.ButtonConfirmText = "BUY";
                // Registers this method as the confirm callback; when the dialog confirms, the
                // repeat call finds IsConfirmed true and goes to OnSuccessBuy.
                _root.ConfirmDialogUI.OnConfirmedCallback = OnBuyTableItem;
            }
        }

        private void OnSuccessBuy()
        {
            _root.ModelSettings.Money = _root.ModelSettings.Money - Table.SelectedItem.Price;
            // The filter is built from the row Id, e.g. Id 4 gives "Id = 4", and only the IsBought
            // column of the matching record is set to true.
            _root.ModelCarExhaust.UpdateRecord(
                "Id = " + Table.SelectedItem.Id,
                "IsBought",
                true);

            _root.ModelCarExhaust.InstallExhaust(_root.PlayerCarUI.SelectedCar, Table.SelectedItem.Id, Table.SelectedItem.ExhaustPrefab);
            _root.ModelAchievement.ChangeCarExhaust();
            // Rebuilding reloads IsBought and IsSelected from the updated records.
            FillTable();
        }

        private void FillTable()
        {
            Table.Clear();
            // Each row's IsSelected mirrors the record's IsInstalled, so the highlighted row
            // starts as the installed exhaust.
            var exhaustList = _root.ModelCarExhaust.QueryRecordsByColumnValue<CarExhaust>("CarId", _root.PlayerCarUI.SelectedCar.Id);
            foreach (var exhaust in exhaustList)
            {
                Table.Add(
                    new ExhaustTableItem
                    {
                        Id = exhaust.Id,
                        ExhaustPrefab = exhaust.ExhaustPrefab,
                        IsBought = exhaust.IsBought,
                        Price = exhaust.Price,
                        IsSelected = exhaust.IsInstalled
                    }
                );
            }
        }

        private void OnExhaustSelected()
        {
            if (Table.SelectedItem != null)
            {
                if (Table.SelectedItem.IsBought)
                {
                    // Only bought exhausts are installed on selection; an unbought one is just put
                    // on the car by ChangeExhaust below.
                    _root.ModelCarExhaust.InstallExhaust(_root.PlayerCarUI.SelectedCar, Table.SelectedItem.Id, Table.SelectedItem.ExhaustPrefab);
                }
                _root.ModelCarExhaust.ChangeExhaust(_root.PlayerCarUI.SelectedCar, Table.SelectedItem.ExhaustPrefab);
                _root.CarUpgradeProgressBarsUI.UpdateProgressBars();
                // Every row is cleared before the chosen one is flagged, which leaves exactly one
                // selected row.
                foreach (ExhaustTableItem exhaustTableItem in Table.Items)
                {
                    exhaustTableItem.IsSelected = false;
                }
                Table.SelectedItem.IsSelected = true;
            }
        }

        public override void Hide()
        {
            // Reverts any preview from OnExhaustSelected to the exhaust stored as active for the
            // car before the panel closes.
            _root.ModelCarExhaust.ChangeExhaustToActive(_root.PlayerCarUI.SelectedCar);
            base.Hide();
        }
    }
}

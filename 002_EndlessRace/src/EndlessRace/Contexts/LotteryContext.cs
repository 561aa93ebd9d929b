/*
 * Drives the lottery screen. On creation and on every Show it rebuilds a bindable table of reward
 * tiles from the reward enum. It also keeps IsLotteryAvailable in step with the ticket count held
 * by _root.ModelSettings. OpenBox asks _root.ModelLottery for a reward, records which tile it
 * lands on in lastWonIdx, and scrolls UILotteryController there. When the controller raises
 * OnSpinFinished, a "YOU WON" dialog appears; hiding that dialog scrolls the strip back to a
 * resting spot based on the same lastWonIdx. Show subscribes to OnSpinFinished, and Hide
 * unsubscribes only if the screen is visible.
 */
using System;

using EZData;
using UnityEngine;
using EndlessRace.Garage.GUI;

namespace EndlessRace.Contexts
{
    /// <summary>
    /// Plain holder for the text, icon sprite name and tile colour of one reward type. It is built
    /// fresh by RewardTypeToLotteryItemDescription on each call.
    /// </summary>
    internal class LotteryItemDescription 
    {
        public string Name;
        public Color BackColor;
        public string IconSprite;
    }

    public class LotteryContext : BaseVisibilityContext
    {
        /// <summary>
        /// Scroll positions are fractions of this count of tiles, so index i maps to roughly i / 50
        /// along the strip.
        /// </summary>
        private const int totalItemsCount = 50;
        private LotteryRewardType currentRewardType;
        /// <summary>
        /// Tile index of the last reward won, chosen in OpenBox. It starts at 0, so the first
        /// ScrollToDefault goes to (8.5 - 0) / 50 = 0.17.
        /// </summary>
        private float lastWonIdx;
        private readonly RootGarage _root;

        /// <summary>
        /// The subscription plus the immediate call makes IsLotteryAvailable correct from the start
        /// and keeps it so whenever the ticket count changes.
        /// </summary>
        public LotteryContext(RootGarage root)
        {

            _root = root;

            _root.ModelSettings.OnLotteryCountChanged += OnLotteryCountChanged;
            OnLotteryCountChanged();

            AddTableItems();
        }

        private readonly Property<bool> _privateIsLotteryAvailableProperty = new Property<bool>();

        private readonly Collection<LotteryTableItem> _privateTable = new Collection<LotteryTableItem>(false);

        public Property<bool> IsLotteryAvailableProperty
        {
            get { return _privateIsLotteryAvailableProperty; }
        }

        public bool IsLotteryAvailable
        {
            get { return IsLotteryAvailableProperty.GetValue(); }
            set { IsLotteryAvailableProperty.SetValue(value); }
        }

        public Collection<LotteryTableItem> Table
        {
            get { return _privateTable; }
        }

        /// <summary>
        /// Resets the strip and the table, then hooks the spin-finished event and pushes the
        /// current ticket count to the controller before the base class makes the screen visible.
        /// </summary>
        public override void Show()
        {
            ScrollToDefault();
            AddTableItems();

            UILotteryController.Instance.OnSpinFinished += OnSpinFinished;
            UILotteryController.Instance.SetTicketsCount(_root.ModelSettings.LotteryCount);

            OnLotteryCountChanged();

            base.Show();
        }

        /// <summary>
        /// The IsVisible guard stops the unsubscribe and base Hide from running on a screen that is
        /// already hidden.
        /// </summary>
        public override void Hide()
        {
            if (IsVisible)
            {
                UILotteryController.Instance.OnSpinFinished -= OnSpinFinished;
                base.Hide();
            }
        }

        /// <summary>
        /// Passes true as the second ScrollTo argument, whereas OpenBox passes false. For example,
        /// after Recovery (index 4) it scrolls to (8.5 - 4) / 50 = 0.09.
        /// </summary>
        private void ScrollToDefault()
        {
            UILotteryController.Instance.ScrollTo((8.5f - lastWonIdx) / totalItemsCount, true);
        }

        /// <summary>
        /// Clear comes first, so repeated calls replace the tiles instead of appending. IDs run
        /// from 1 upward across ten passes over every enum value, so each reward type appears ten
        /// times.
        /// </summary>
        private void AddTableItems()
        {
            Table.Clear();

            const int multiplier = 10;
            int itemId = 1;
            for (int iterator = 1; iterator <= multiplier; iterator++)
            {
                foreach (LotteryRewardType rewardType in Enum.GetValues(typeof(LotteryRewardType)))
                {
                    var itemDescription = RewardTypeToLotteryItemDescription(rewardType);

                    Table.Add(
                        new LotteryTableItem
                        {
                            ID = itemId,
                            Name = itemDescription.Name,
                            IconSprite = itemDescription.IconSprite,
                            BackColor = itemDescription.BackColor
                        }
                    );

                    itemId++;
                }
            }
        }

        private void OnLotteryCountChanged()
        {
            IsLotteryAvailable = _root.ModelSettings.LotteryCount > 0;
        }

        /// <summary>
        /// Reads currentRewardType, which OpenBox set, to name the prize. The dialog's hide
        /// callback then returns the strip to its resting position.
        /// </summary>
        private void OnSpinFinished()
        {
            _root.InfoDialogUI.Title = Localization.Localize("YOU WON");
            _root.InfoDialogUI.Text = Localization.Localize(RewardTypeToLotteryItemDescription(currentRewardType).Name);
            _root.InfoDialogUI.ButtonText = "OK";
            _root.InfoDialogUI.Show();
            _root.InfoDialogUI.OnHideCallback = ScrollToDefault;
        }

        /// <summary>
        /// Reward types without a case get a description with a null name and sprite and a default
        /// Color.
        /// </summary>
        private LotteryItemDescription RewardTypeToLotteryItemDescription(LotteryRewardType rewardType)
        {
            var itemDescription = new LotteryItemDescription();

            switch (rewardType)
            {
                case LotteryRewardType.Recovery:
                    itemDescription.Name = Localization.Localize("RECOVERY");
                    itemDescription.IconSprite = "lottery_recovery";
                    // Colour channels are written as 0–255 values divided by 255, because Unity's
                    // Color takes floats from 0 to 1.
                    itemDescription.BackColor = new Color(78f / 255f, 174f / 255f, 1f);
                    break;
                case LotteryRewardType.Magnet:
                    itemDescription.Name = Localization.Localize("Money magnet");
                    itemDescription.IconSprite = "lottery_magnet";
                    itemDescription.BackColor = new Color(83f / 255f, 153f / 255f, 0);
                    break;
                case LotteryRewardType.Money90000:
                    // Spaces in the custom format group digits in threes; for example, 2000000
                    // becomes "2 000 000 $".
                    itemDescription.Name = String.Format("{0:# ### ###} $", 90000);
                    itemDescription.IconSprite = "lottery_dollar";
                    itemDescription.BackColor = new Color(235f / 255f, 184f / 255f, 46f / 255f);
                    break;
                case LotteryRewardType.Money200000:
                    itemDescription.Name = String.Format("{0:# ### ###} $", 200000);
                    itemDescription.IconSprite = "lottery_coins";
                    itemDescription.BackColor = new Color(143f / 255f, 35f / 255f, 37f / 255f);
                    break;
                case LotteryRewardType.Money2000000:
                    itemDescription.Name = String.Format("{0:# ### ###} $", 2000000);
                    itemDescription.BackColor = new Color(104f / 255f, 48f / 255f, 150f / 255f);
                    itemDescription.IconSprite = "lottery_bag";
                    break;
            }

            return itemDescription;
        }

        /// <summary>
        /// While a spin is running, clicks are ignored. With no tickets left, the lottery closes
        /// and the purchase screen opens instead.
        /// </summary>
        public void OpenBox()
        {
            if (UILotteryController.Instance.IsSpinning)
            {
                return;
            }

            if (_root.ModelSettings.LotteryCount <= 0)
            {
                Hide();
                _root.PurchaseUI.Show();
                return;
            }

            ViewModelGarage.Instance.RootGarage.ModelSettings.ButtonClickLogged("LotterySpin");

            // The ticket count is read again after this call, so the controller shows the count as
            // it stands after opening the box.
            currentRewardType = _root.ModelLottery.OpenBox();
            UILotteryController.Instance.SetTicketsCount(_root.ModelSettings.LotteryCount);

            ViewModelGarage.Instance.RootGarage.ModelSettings.ButtonClickLogged("LotteryWin_" + currentRewardType);

            // Maps each reward to a fixed tile index used by both scroll formulas; a type without
            // a case leaves lastWonIdx unchanged.
            switch (currentRewardType)
            {
                case LotteryRewardType.Recovery:
                    lastWonIdx = 4;
                    break;
                case LotteryRewardType.Magnet:
                    lastWonIdx = 3;
                    break;
                case LotteryRewardType.Money90000:
                    lastWonIdx = 2;
                    break;
                case LotteryRewardType.Money200000:
                    lastWonIdx = 1;
                    break;
                case LotteryRewardType.Money2000000:
                    lastWonIdx = 5;
                    break;
            }

            // Example: Money200000 sets index 1, so the target is (50 - 1 + 0.5) / 50 = 0.99.
            UILotteryController.Instance.ScrollTo((totalItemsCount - lastWonIdx + 0.5f) / totalItemsCount, false);
            OnLotteryCountChanged();
        }
    }
}

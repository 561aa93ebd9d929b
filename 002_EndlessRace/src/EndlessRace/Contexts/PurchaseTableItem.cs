/*
 * Bindable view model for one entry in a purchase list. It holds a display name, price text,
 * amount of money granted, product index, icon name and background colour. Setting PurchaseMoney
 * also fills Description with the amount formatted as money.
 */
using System;
using EZData;
using UnityEngine;

namespace EndlessRace.Contexts
{
    /// <summary>
    /// Values are kept in EZData Properties so bound UI updates when they change; each plain
    /// accessor reads and writes through its Property.
    /// </summary>
    public class PurchaseTableItem : Context
    {
        private readonly Property<string> _privateNameProperty = new Property<string>();

        /// <summary>
        /// Price is kept as display text, unlike PurchaseMoney, which is an integer.
        /// </summary>
        private readonly Property<string> _privatePriceProperty = new Property<string>();

        private readonly Property<int> _privatePurchaseMoneyProperty = new Property<int>();

        private readonly Property<string> _privateDescriptionProperty = new Property<string>();

        private readonly Property<int> _privateProductIdxProperty = new Property<int>();

        private readonly Property<string> _privateIconProperty = new Property<string>();

        private readonly Property<Color> _privateBackColorProperty = new Property<Color>();

        public Property<string> NameProperty
        {
            get { return _privateNameProperty; }
        }

        public string Name
        {
            get { return NameProperty.GetValue(); }
            set { NameProperty.SetValue(value); }
        }

        public Property<string> PriceProperty
        {
            get { return _privatePriceProperty; }
        }

        public string Price
        {
            get { return PriceProperty.GetValue(); }
            set { PriceProperty.SetValue(value); }
        }

        public Property<Int32> PurchaseMoneyProperty
        {
            get { return _privatePurchaseMoneyProperty; }
        }

        /// <summary>
        /// The setter writes Description before storing the amount, so any later direct write to
        /// Description replaces this formatted text. The getter returns only the stored integer.
        /// </summary>
        public Int32 PurchaseMoney
        {
            get { return PurchaseMoneyProperty.GetValue(); }
            set
            {
                // Spaces group digits in threes; for example, 2000000 gives "2 000 000 $".
                Description = string.Format("{0:# ### ###} $", value);
                PurchaseMoneyProperty.SetValue(value);
            }
        }

        public Property<string> DescriptionProperty
        {
            get { return _privateDescriptionProperty; }
        }

        public string Description
        {
            get { return DescriptionProperty.GetValue(); }
            set { DescriptionProperty.SetValue(value); }
        }

        public Property<int> ProductIdxProperty
        {
            get { return _privateProductIdxProperty; }
        }

        public int ProductIdx
        {
            get { return ProductIdxProperty.GetValue(); }
            set { ProductIdxProperty.SetValue(value); }
        }

        public Property<string> IconProperty
        {
            get { return _privateIconProperty; }
        }

        public string Icon
        {
            get { return IconProperty.GetValue(); }
            set { IconProperty.SetValue(value); }
        }

        public Property<Color> BackColorProperty
        {
            get { return _privateBackColorProperty; }
        }

        public Color BackColor
        {
            get { return BackColorProperty.GetValue(); }
            set { BackColorProperty.SetValue(value); }
        }
    }
}

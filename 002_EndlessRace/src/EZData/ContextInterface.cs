/*
 * A binding contract requiring a context-change handler and its referenced paths, plus callback
 * signatures for selection, property change, commands and list insert, remove, reorder and clear
 * events.
 */
using System.Collections.Generic;

namespace EZData
{
    public interface IBinding
    {
        void OnContextChange();

        IList<string> ReferencedPaths { get; }
    }

    public delegate void SelectionChangeDelegate();

    public delegate void VariableContextChangeDelegate();

    public delegate void NotifyPropertyChanged();

    public delegate void Command();

    public delegate void ItemInsertDelegate(int position, Context insertedItem);

    public delegate void ItemRemoveDelegate(int position);

    public delegate void ItemsReorderDelegate(int oldPosition, int newPosition);

    public delegate void ItemsClearDelegate();
}

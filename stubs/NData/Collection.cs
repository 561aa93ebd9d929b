// Stand-in for NData (EZData.Collection, Collection<T>): a list of item contexts with one selected index and change events.
using System.Collections.Generic;

namespace EZData
{
	public abstract class Collection
	{
		protected readonly List<Context> _items = new List<Context>();
		readonly bool _autoSelect;
		readonly List<IBinding> _dependents = new List<IBinding>();

		public event SelectionChangeDelegate OnSelectionChange;
		public event ItemInsertDelegate OnItemInsert;
		public event ItemsClearDelegate OnItemsClear;

		protected Collection(bool autoSelect)
		{
			_autoSelect = autoSelect;
			SelectedIndex = -1;
		}

		public int Count { get { return _items.Count; } }

		/// <summary>-1 when nothing is selected.</summary>
		public int SelectedIndex { get; private set; }

		/// <summary>The item at index as a Context, or null when index is out of range.</summary>
		public Context GetBaseItem(int index)
		{
			return index >= 0 && index < _items.Count ? _items[index] : null;
		}

		public Context SelectedBaseItem { get { return GetBaseItem(SelectedIndex); } }

		/// <summary>Selects the row (an index out of range selects nothing). OnSelectionChange is raised only when the
		/// selected index changes.</summary>
		public void SelectItem(int index)
		{
			if (index < 0 || index >= _items.Count) index = -1;
			if (index == SelectedIndex) return;
			SelectedIndex = index;
			if (OnSelectionChange != null) OnSelectionChange();
			foreach (IBinding b in _dependents.ToArray()) b.OnContextChange();
		}

		/// <summary>Removes every item; a selection is dropped (OnSelectionChange raised).</summary>
		public void Clear()
		{
			_items.Clear();
			if (OnItemsClear != null) OnItemsClear();
			SelectItem(-1);
		}

		protected void AddBase(Context item)
		{
			_items.Add(item);
			if (OnItemInsert != null) OnItemInsert(_items.Count - 1, item);
			if (_autoSelect && SelectedIndex < 0) SelectItem(0);
		}

		/// <summary>A binding whose path goes through SelectedItem is told (OnContextChange) when the selection changes.</summary>
		internal void AddDependent(IBinding binding)
		{
			if (binding != null && !_dependents.Contains(binding)) _dependents.Add(binding);
		}
	}

	public class Collection<T> : Collection where T : Context
	{
		public Collection() : this(false) { }

		/// <summary>With autoSelect the first item added to an empty selection is selected.</summary>
		public Collection(bool autoSelect) : base(autoSelect) { }

		public void Add(T item) { AddBase(item); }

		public T GetItem(int index) { return (T)GetBaseItem(index); }

		public T SelectedItem { get { return (T)SelectedBaseItem; } }

		public IEnumerable<T> Items
		{
			get
			{
				foreach (Context item in _items) yield return (T)item;
			}
		}
	}
}

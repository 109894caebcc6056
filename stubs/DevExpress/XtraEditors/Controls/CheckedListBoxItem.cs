// Stands in for DevExpress.XtraEditors.Controls.CheckedListBoxItem and its collection: items with
// a value, a shown description and a check state; a change of state is handed to the list that
// shows the items.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
    public class CheckedListBoxItem
    {
        private CheckState _checkState;

        public CheckedListBoxItem(object value, string description)
        {
            Value = value;
            Description = description;
        }

        public object Value { get; set; }

        public string Description { get; set; }

        /// <summary>Every list holding the item hears of its state changes.</summary>
        internal event Action<CheckedListBoxItem> Changed;

        public CheckState CheckState
        {
            get => _checkState;
            set
            {
                if (_checkState == value) return;
                _checkState = value;
                Changed?.Invoke(this);
            }
        }

        public override string ToString() => Description ?? Value?.ToString() ?? string.Empty;
    }

    public class CheckedListBoxItemCollection : Collection<CheckedListBoxItem>
    {
        /// <summary>Raised after an item is added, removed or has its check state changed.</summary>
        public event EventHandler ListChanged;

        public void AddRange(CheckedListBoxItem[] items)
        {
            foreach (var item in items) Add(item);
        }

        /// <summary>The values of the checked items, in list order.</summary>
        public List<object> GetCheckedValues() =>
            this.Where(item => item.CheckState == CheckState.Checked).Select(item => item.Value).ToList();

        /// <summary>Raised after an item's check state has changed, following ListChanged.</summary>
        internal event Action<CheckedListBoxItem> ItemChanged;

        private void OnItemChanged(CheckedListBoxItem item)
        {
            ListChanged?.Invoke(this, EventArgs.Empty);
            ItemChanged?.Invoke(item);
        }

        protected override void InsertItem(int index, CheckedListBoxItem item)
        {
            item.Changed += OnItemChanged;
            base.InsertItem(index, item);
            ListChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Changed -= OnItemChanged;
            base.RemoveItem(index);
            ListChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void ClearItems()
        {
            foreach (var item in this) item.Changed -= OnItemChanged;
            base.ClearItems();
            ListChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public delegate void ItemCheckEventHandler(object sender, ItemCheckEventArgs e);

    public class ItemCheckEventArgs : EventArgs
    {
        public ItemCheckEventArgs(int index, CheckState state)
        {
            Index = index;
            State = state;
        }

        public int Index { get; }

        public CheckState State { get; }
    }

    /// <summary>Lets a handler replace the text an editor shows for its value.</summary>
    public class CustomDisplayTextEventArgs : EventArgs
    {
        public CustomDisplayTextEventArgs(object value, string displayText)
        {
            Value = value;
            DisplayText = displayText;
        }

        public object Value { get; }

        public string DisplayText { get; set; }
    }
}

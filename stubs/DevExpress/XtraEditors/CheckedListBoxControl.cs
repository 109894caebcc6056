// Stands in for DevExpress.XtraEditors.CheckedListBoxControl: a checked list of CheckedListBoxItem
// whose check states stay in step with the Windows Forms CheckedListBox that shows them; ItemCheck
// is raised after the state has changed, by a click or in code (an item's CheckState).
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public class CheckedListBoxControl : CheckedListBox, ISupportInitialize
    {
        private bool _syncing;

        public CheckedListBoxControl()
        {
            CheckOnClick = true;
            Appearance = new AppearanceObject(this);
            Items = new CheckedListBoxItemCollection();
            Items.ListChanged += (sender, args) => ShowItems();
            Items.ItemChanged += item =>
            {
                if (!_syncing) ItemCheck?.Invoke(this, new Controls.ItemCheckEventArgs(Items.IndexOf(item), item.CheckState));
            };
        }

        public AppearanceObject Appearance { get; }

        public new CheckedListBoxItemCollection Items { get; }

        public IStyleController StyleController { get; set; }

        /// <summary>Kept as the setting only: the Windows Forms checked list selects one item at a time.</summary>
        public new SelectionMode SelectionMode { get; set; }

        public new event Controls.ItemCheckEventHandler ItemCheck;

        private void ShowItems()
        {
            if (_syncing) return;
            _syncing = true;
            base.Items.Clear();
            foreach (var item in Items)
            {
                base.Items.Add(item, item.CheckState);
            }

            _syncing = false;
        }

        protected override void OnItemCheck(System.Windows.Forms.ItemCheckEventArgs ice)
        {
            base.OnItemCheck(ice);
            if (_syncing) return;
            _syncing = true;
            Items[ice.Index].CheckState = ice.NewValue;
            _syncing = false;
            ItemCheck?.Invoke(this, new Controls.ItemCheckEventArgs(ice.Index, ice.NewValue));
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}

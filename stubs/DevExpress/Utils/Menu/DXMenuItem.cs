// Stands in for DevExpress.Utils.Menu: a popup menu (DXPopupMenu), its items (DXMenuItem) and the
// item collection that knows its menu; shown as a Windows Forms ContextMenuStrip.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.Menu
{
    public class DXMenuItem
    {
        public DXMenuItem(string caption, EventHandler click)
        {
            Caption = caption;
            Click += click;
        }

        public string Caption { get; set; }

        public DXMenuItemCollection Collection { get; internal set; }

        public event EventHandler Click;

        /// <summary>Runs the item's Click handlers, as choosing it in the menu does.</summary>
        public void OnClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }
    }

    public class DXMenuItemCollection : Collection<DXMenuItem>
    {
        public DXMenuItemCollection(object owner)
        {
            Owner = owner;
        }

        public object Owner { get; }

        protected override void InsertItem(int index, DXMenuItem item)
        {
            item.Collection = this;
            base.InsertItem(index, item);
        }
    }

    public class DXPopupMenu
    {
        public DXPopupMenu()
        {
            Items = new DXMenuItemCollection(this);
        }

        public DXMenuItemCollection Items { get; }

        /// <summary>Shows the items as a context menu at the given point of the control.</summary>
        public void ShowPopup(Control control, Point point)
        {
            var strip = new ContextMenuStrip();
            foreach (var item in Items)
            {
                var menuItem = item;
                strip.Items.Add(menuItem.Caption, null, (sender, args) => menuItem.OnClick());
            }

            strip.Show(control, point);
        }
    }
}

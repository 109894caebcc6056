// Stands in for DevExpress.XtraEditors.CheckedComboBoxEdit: a read-only text box showing the
// checked items' descriptions; a click drops down a checked list of the items. EditValue is the
// checked values joined by ", ".
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class CheckedComboBoxEdit : TextBox
    {
        public CheckedComboBoxEdit()
        {
            ReadOnly = true;
            Properties = new RepositoryItemCheckedComboBoxEdit(this);
            Properties.Items.ListChanged += (sender, args) => ShowChecked();
        }

        public RepositoryItemCheckedComboBoxEdit Properties { get; }

        public IStyleController StyleController { get; set; }

        /// <summary>
        /// EditValue has no setter here, unlike the library's CheckedComboBoxEdit, where setting
        /// EditValue checks the matching items.
        /// </summary>
        public object EditValue => string.Join(", ", Properties.Items.GetCheckedValues());

        public event EventHandler EditValueChanged;

        private void ShowChecked()
        {
            var text = string.Join(", ", Properties.Items
                .Where(item => item.CheckState == CheckState.Checked).Select(item => item.ToString()));
            if (text == Text) return;
            Text = text;
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            ShowPopup();
        }

        public void ShowPopup()
        {
            var list = new CheckedListBoxControl { Width = Width, Height = Math.Min(Properties.Items.Count, 12) * 16 + 6 };
            list.Items.AddRange(Properties.Items.ToArray());
            var host = new ToolStripControlHost(list) { Margin = Padding.Empty, Padding = Padding.Empty };
            var dropDown = new ToolStripDropDown { Padding = Padding.Empty };
            dropDown.Items.Add(host);
            dropDown.Show(this, 0, Height);
        }
    }
}

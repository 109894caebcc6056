// Stands in for DevExpress.XtraEditors.ComboBoxEdit: a combo box whose EditValue is the chosen
// item (or the typed text) and whose SelectedIndex follows it.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class ComboBoxEdit : ComboBox
    {
        public ComboBoxEdit()
        {
            Properties = new RepositoryItemComboBox(this);
        }

        public RepositoryItemComboBox Properties { get; }

        public IStyleController StyleController { get; set; }

        public object EditValue
        {
            get => SelectedIndex >= 0 ? SelectedItem : Text;
            set
            {
                var index = value == null ? -1 : Items.IndexOf(value);
                SelectedIndex = index;
                if (index < 0) Text = value?.ToString() ?? string.Empty;
            }
        }

        public event EventHandler EditValueChanged;

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            EditValueChanged?.Invoke(this, e);
        }
    }
}

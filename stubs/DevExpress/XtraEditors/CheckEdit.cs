// Stands in for DevExpress.XtraEditors.CheckEdit: a check box whose EditValue is its checked state.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class CheckEdit : CheckBox
    {
        public CheckEdit()
        {
            Properties = new RepositoryItemCheckEdit(this);
        }

        public RepositoryItemCheckEdit Properties { get; }

        public IStyleController StyleController { get; set; }

        public object EditValue
        {
            get => Checked;
            // Anything but true unchecks the box here; the library maps values through
            // ValueChecked and ValueUnchecked.
            set => Checked = value is bool check && check;
        }

        public event EventHandler EditValueChanged;

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            EditValueChanged?.Invoke(this, e);
        }
    }
}

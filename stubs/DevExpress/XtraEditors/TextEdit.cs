// Stands in for DevExpress.XtraEditors.TextEdit: a text editor whose EditValue is its text.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class TextEdit : TextBox
    {
        public TextEdit()
        {
            Properties = new RepositoryItemTextEdit(this);
        }

        public RepositoryItemTextEdit Properties { get; }

        public IStyleController StyleController { get; set; }

        public object EditValue
        {
            get => Text;
            set => Text = value?.ToString() ?? string.Empty;
        }

        public event EventHandler EditValueChanged;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            EditValueChanged?.Invoke(this, e);
        }
    }
}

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

        private const int WM_PASTE = 0x0302;

        /// <summary>
        /// Mono's text box pastes Ctrl+V and Shift+Insert by itself; as on Windows, the paste is
        /// handed to WndProc as WM_PASTE, where a derived editor can take it over.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == (Keys.Control | Keys.V) || keyData == (Keys.Shift | Keys.Insert))
            {
                var paste = Message.Create(Handle, WM_PASTE, IntPtr.Zero, IntPtr.Zero);
                WndProc(ref paste);
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_PASTE)
            {
                if (!ReadOnly) SelectedText = Clipboard.GetText();
                return;
            }

            base.WndProc(ref m);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            EditValueChanged?.Invoke(this, e);
        }
    }
}

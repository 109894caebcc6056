// Stands in for DevExpress.XtraEditors.Repository.RepositoryItem: an editor's settings (its
// "Properties"), applied to the Windows Forms control that does the editing.
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : ISupportInitialize
    {
        private bool _readOnly;

        public RepositoryItem(Control ownerEdit)
        {
            OwnerEdit = ownerEdit;
            Appearance = new AppearanceObject(ownerEdit);
        }

        public Control OwnerEdit { get; }

        public AppearanceObject Appearance { get; }

        /// <summary>A read-only editor keeps its value; the owner shows it but takes no input.</summary>
        public bool ReadOnly
        {
            get => _readOnly;
            set
            {
                _readOnly = value;
                if (OwnerEdit is TextBoxBase textBox) textBox.ReadOnly = value;
                else if (OwnerEdit != null) OwnerEdit.Enabled = !value;
            }
        }

        public bool UseReadOnlyAppearance { get; set; } = true;

        // Settings take effect as they are set, so there is nothing to hold back between these.
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        public RepositoryItemTextEdit(TextBox ownerEdit) : base(ownerEdit)
        {
        }

        public char PasswordChar
        {
            get => ((TextBox)OwnerEdit).PasswordChar;
            set => ((TextBox)OwnerEdit).PasswordChar = value;
        }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        public RepositoryItemCheckEdit(CheckBox ownerEdit) : base(ownerEdit)
        {
        }

        public string Caption
        {
            get => OwnerEdit.Text;
            set => OwnerEdit.Text = value;
        }
    }
}

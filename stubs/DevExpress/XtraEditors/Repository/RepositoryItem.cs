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

namespace DevExpress.XtraEditors.Repository
{
    using System;
    using DevExpress.Utils;
    using DevExpress.XtraEditors.Controls;

    /// <summary>Settings of an editor with buttons beside its text.</summary>
    public class RepositoryItemButtonEdit : RepositoryItem
    {
        public RepositoryItemButtonEdit(Control ownerEdit) : base(ownerEdit)
        {
        }

        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        public RepositoryItemComboBox(ComboBox ownerEdit) : base(ownerEdit)
        {
            Items = new ComboBoxItemCollection(ownerEdit);
        }

        public ComboBoxItemCollection Items { get; }
    }

    public class RepositoryItemCheckedComboBoxEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemCheckedComboBoxEdit(Control ownerEdit) : base(ownerEdit)
        {
        }

        public CheckedListBoxItemCollection Items { get; } = new CheckedListBoxItemCollection();

        public CheckedListBoxItemCollection GetItems() => Items;
    }

    /// <summary>The mask an editor takes its input with; a date editor edits in this format.</summary>
    public class MaskProperties
    {
        private string _editMask = string.Empty;

        internal Action Changed;

        public string EditMask { get => _editMask; set { _editMask = value ?? string.Empty; Changed?.Invoke(); } }
    }

    public class RepositoryItemDateEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemDateEdit(DateTimePicker ownerEdit, Action formatChanged) : base(ownerEdit)
        {
            DisplayFormat.Changed = formatChanged;
            EditFormat.Changed = formatChanged;
            Mask.Changed = formatChanged;
        }

        public FormatInfo DisplayFormat { get; } = new FormatInfo();

        public FormatInfo EditFormat { get; } = new FormatInfo();

        public MaskProperties Mask { get; } = new MaskProperties();

        /// <summary>Settings of the time part of the drop-down calendar.</summary>
        public RepositoryItemButtonEdit CalendarTimeProperties { get; } = new RepositoryItemButtonEdit(null);

        public VistaCalendarViewStyle VistaCalendarViewStyle { get; set; }

        public VistaCalendarInitialViewStyle VistaCalendarInitialViewStyle { get; set; }
    }
}

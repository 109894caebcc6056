// Stands in for DevExpress.XtraEditors.DateEdit: a date picker whose EditValue is a DateTime or
// null (shown empty), shown in the editor's mask or display format.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class DateEdit : DateTimePicker
    {
        private object _editValue;
        private bool _setting;

        public DateEdit()
        {
            Format = DateTimePickerFormat.Custom;
            Properties = new RepositoryItemDateEdit(this, ShowValue);
            ShowValue();
        }

        public RepositoryItemDateEdit Properties { get; }

        public IStyleController StyleController { get; set; }

        public object EditValue
        {
            get => _editValue;
            set
            {
                if (Equals(_editValue, value)) return;
                _editValue = value;
                ShowValue();
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>The date edited; the minimal date while the editor is empty.</summary>
        public DateTime DateTime
        {
            get => _editValue is DateTime date ? date : DateTime.MinValue;
            set => EditValue = value;
        }

        public event EventHandler EditValueChanged;

        private void ShowValue()
        {
            var format = string.IsNullOrEmpty(Properties.Mask.EditMask)
                ? string.IsNullOrEmpty(Properties.DisplayFormat.FormatString) ? "dd-MM-yyyy" : Properties.DisplayFormat.FormatString
                : Properties.Mask.EditMask;
            _setting = true;
            if (_editValue is DateTime date)
            {
                CustomFormat = format;
                Value = date;
            }
            else
            {
                // An empty editor shows no text.
                CustomFormat = " ";
            }

            _setting = false;
        }

        protected override void OnValueChanged(EventArgs eventargs)
        {
            base.OnValueChanged(eventargs);
            if (!_setting) EditValue = Value;
        }
    }
}

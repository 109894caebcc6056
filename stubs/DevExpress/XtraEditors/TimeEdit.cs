// Stands in for DevExpress.XtraEditors.TimeEdit: a time picker (up-down, hours to seconds) whose
// Time and EditValue are the DateTime it holds.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class TimeEdit : DateTimePicker
    {
        public TimeEdit()
        {
            Format = DateTimePickerFormat.Custom;
            CustomFormat = "HH:mm:ss";
            ShowUpDown = true;
            Properties = new RepositoryItemButtonEdit(this);
        }

        public RepositoryItemButtonEdit Properties { get; }

        public IStyleController StyleController { get; set; }

        public DateTime Time
        {
            get => Value;
            set => Value = value;
        }

        public object EditValue
        {
            get => Value;
            set => Value = value is DateTime time ? time : DateTime.Today;
        }

        public event EventHandler EditValueChanged;

        protected override void OnValueChanged(EventArgs eventargs)
        {
            base.OnValueChanged(eventargs);
            EditValueChanged?.Invoke(this, eventargs);
        }
    }
}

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

        private DateTime _date = DateTime.Today;

        /// <summary>The value edited; only its time of day is shown and changed, so any date (even
        /// one outside the picker's range) is kept as it is.</summary>
        public DateTime Time
        {
            get => _date + Value.TimeOfDay;
            set
            {
                _date = value.Date;
                Value = DateTime.Today + value.TimeOfDay;
            }
        }

        public object EditValue
        {
            get => Time;
            set => Time = value is DateTime time ? time : DateTime.Today;
        }

        public event EventHandler EditValueChanged;

        protected override void OnValueChanged(EventArgs eventargs)
        {
            base.OnValueChanged(eventargs);
            EditValueChanged?.Invoke(this, eventargs);
        }
    }
}

/*
 * Builds and edits a seven-field cron expression (seconds, minutes, hours, day of month, month,
 * day of week, year) in a dialog whose tabs each stand for one kind of schedule. Control changes,
 * tab changes and key presses call RefreshCron, which runs CreateCronPiece: a shared block fills
 * the time fields, the selected tab's builder fills its own fields, EnsureOnlyOneDay puts ? in the
 * day field the tab left open, and defaults fill the rest. An expression passed in, pasted or
 * restored goes the other way: CronUtility gives its type, CronParser parses it, LoadExistingCron
 * spreads it over the controls and GetCronTabFromCron picks the tab. Loading controls raises the
 * same change events, so the code writes the expression into the output box after loading.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab;
using Microsoft.Extensions.Logging;
using PritaRen;
using FennoTra.Cron;
using KonvToolboxWin;
using DayOfWeek = FennoTra.Cron.DayOfWeek;

namespace FennoTra
{
    /// <summary>
    /// Dialog form. After it closes the caller reads CronString, CronHumanReadable or
    /// GetCronOutput, and GetCronStatus tells whether Save closed it, since SaveButton carries
    /// DialogResult.OK.
    /// </summary>
    public class CronEditor : XtraForm
    {
        private readonly ILogger _logger = LoggerFactory.CreateLogger<CronEditor>();

        /// <summary>
        /// Fills the controls with their defaults first so LoadExistingCron has items to check.
        /// With no usable string the Once tab is shown with today's date.
        /// </summary>
        public CronEditor(string cronString = null)
        {
            InitializeComponent();
            SetupControlValues();
            var nextSelectedPage = OnceXtraTabPage;
            // A null, empty or whitespace string skips loading and leaves the Once page chosen.
            if (cronString != null && !string.IsNullOrWhiteSpace(cronString))
            {
                var cronType = CronUtility.GetTypeFromCron(cronString);
                nextSelectedPage = GetCronTabFromCron(cronType);
                LoadExistingCron(cronString, cronType);
                // Loading the controls raises their change events, and each of those rebuilds the
                // output. Writing the given string afterwards puts it back in the box.
                OutputTextBox.Text = cronString;
                // The read-only input box keeps the starting string, which ResetButton_Click
                // restores.
                InputTextEdit.Text = cronString;
            }

            // If this page differs from the one already selected, SelectedPageChanged fires and
            // RefreshCron rebuilds the output from the loaded controls.
            FrequenceTabControl.SelectedTabPage = nextSelectedPage;
        }

        /// <summary>
        /// Puts every editor back to its starting state. Item lists are rebuilt from the Cron
        /// enums, combos go to their first entries, times to midnight today, intervals to 1, and
        /// the range date edits are emptied, which the builders read as no range.
        /// </summary>
        private void SetupControlValues()
        {
            MonthsOfYearComboBox.Properties.Items.Clear();
            // Each month item keeps its number as value and shows the current culture's month name
            // with a capital first letter. LoadExistingCron and CreateCronFromYears match on those
            // numbers, not on the names.
            var monthOfYears = MonthOfYear.GetMonthOfYearList().Select(i => new CheckedListBoxItem(value: (int)i,
                description: CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName((int)i).FirstCharToUpper()));
            MonthsOfYearComboBox.Properties.Items.AddRange(monthOfYears.ToArray());

            WeeksCheckedListBox.Items.Clear();
            // Week items hold the DayOfWeekPeriodicity as an int, which CreateCronFromWeeks casts
            // back to the enum.
            var weekDays = DayOfWeek.GetSpecificDayOfWeekList()
                .Select(periodicity => new CheckedListBoxItem(value: (int)periodicity, description: periodicity.GetDisplayValue()));
            WeeksCheckedListBox.Items.AddRange(weekDays.ToArray());

            WeeklyPeriodicityMonthComboBox.Properties.Items.Clear();
            WeeklyPeriodicityYearComboBox.Properties.Items.Clear();
            // Both weekday combos get the same names. The builders read their SelectedIndex and
            // cast it straight to DayOfWeekPeriodicity, so an item's position must equal the enum
            // value it names.
            var dayOfWeekNames = DayOfWeek.GetDayOfWeekList().Select(periodicity => periodicity.GetDisplayValue());
            WeeklyPeriodicityMonthComboBox.Properties.Items.AddRange(dayOfWeekNames);
            WeeklyPeriodicityYearComboBox.Properties.Items.AddRange(dayOfWeekNames);
            // EditValue is set by display name, which selects the matching item in the list.
            WeeklyPeriodicityMonthComboBox.EditValue = DayOfWeek.GetName(DayOfWeekPeriodicity.Day);
            WeeklyPeriodicityYearComboBox.EditValue = DayOfWeek.GetName(DayOfWeekPeriodicity.Day);

            MonthlyPeriodicityMonthComboBox.Properties.Items.Clear();
            MonthlyPeriodicityYearComboBox.Properties.Items.Clear();
            // These two combos are read the same way: SelectedIndex is cast to
            // DayOfMonthPeriodicity, so the list order must follow the enum values.
            var dayOfMonthNames = DayOfMonth.GetDayOfMonthNames();
            MonthlyPeriodicityMonthComboBox.Properties.Items.AddRange(dayOfMonthNames);
            MonthlyPeriodicityYearComboBox.Properties.Items.AddRange(dayOfMonthNames);
            MonthlyPeriodicityMonthComboBox.EditValue = DayOfMonth.GetDayOfMonthName(DayOfMonthPeriodicity.First);
            MonthlyPeriodicityYearComboBox.EditValue = DayOfMonth.GetDayOfMonthName(DayOfMonthPeriodicity.First);

            OnceDateEdit.EditValue = DateTime.Today;
            FromTimeStampTimeEdit.Time = DateTime.Today;
            ToTimeStampTimeEdit.Time = DateTime.Today;
            // Unchecked To keeps each time field a single value instead of a range.
            ToCheckEdit.CheckState = CheckState.Unchecked;

            // Each interval starts at 1, the minimum the designer allows for these boxes.
            DaysNumericUpDown.Value = 1;
            HoursNumericUpDown.Value = 1;
            MinutesNumericUpDown.Value = 1;
            // A null EditValue is what the Days, Months and Years builders read as no start or
            // end, which gives * in that field.
            StartDayDateEdit.EditValue = null;
            EndDayDateEdit.EditValue = null;
            StartMonthDateEdit.EditValue = null;
            EndMonthDateEdit.EditValue = null;
            StartYearDateEdit.EditValue = null;
            EndYearDateEdit.EditValue = null;
        }

        /// <summary>
        /// Returns the output box text as it stands, whether the tabs built it, the user pasted it
        /// or the user typed it.
        /// </summary>
        public string CronString => OutputTextBox.Text;

        /// <summary>
        /// Empty when GetDescription returns null for the current text.
        /// </summary>
        public string CronHumanReadable =>
            CronUtility.GetDescription(CronString)?.HumanReadable ?? string.Empty;

        /// <summary>
        /// Describes any expression, not only the one in the box. The verbose flag is passed
        /// through to the description options.
        /// </summary>
        public string GetDescription(string expression, bool verbose = false)
        {
            return CronUtility.GetDescription(expression, new CronExpressionDescriptor.Options { Verbose = verbose }
            )?.HumanReadable ?? string.Empty;
        }

        public string GetCronOutput()
        {
            return CronString;
        }

        /// <summary>
        /// True only when the form closed with OK, which SaveButton sets through its DialogResult.
        /// </summary>
        public bool GetCronStatus()
        {
            return DialogResult == DialogResult.OK;
        }

        /// <summary>
        /// SetupControlValues raises change events that rebuild the output, so the box is emptied
        /// after it runs.
        /// </summary>
        private void ClearButton_Click(object sender, EventArgs e)
        {
            SetupControlValues();
            OutputTextBox.Text = string.Empty;
        }

        /// <summary>
        /// Restores the starting string from the read-only box, then chooses its tab and loads the
        /// controls. Any change event those two steps raise rebuilds the box from the controls.
        /// </summary>
        private void ResetButton_Click(object sender, EventArgs e)
        {
            OutputTextBox.Text = InputTextEdit.Text;
            var cronType = CronUtility.GetTypeFromCron(OutputTextBox.Text);
            FrequenceTabControl.SelectedTabPage = GetCronTabFromCron(cronType);
            LoadExistingCron(OutputTextBox.Text, cronType);
        }

        /// <summary>
        /// Each tab builds different fields, so switching tabs rebuilds the whole expression.
        /// </summary>
        private void FrequenceTabControl_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            RefreshCron();
        }

        /// <summary>
        /// Shared handler for the number boxes, date, time and combo editors the designer wires to
        /// it.
        /// </summary>
        private void ValueChangedRefreshCron(object sender, EventArgs e)
        {
            RefreshCron();
        }

        /// <summary>
        /// Runs Validate first when the sender is a number box, then rebuilds. Any other sender
        /// only rebuilds.
        /// </summary>
        private void Input_KeyUp(object sender, KeyEventArgs e)
        {
            (sender as NumericUpDown)?.Validate();
            RefreshCron();
        }

        private void WeeksCheckedListBox_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
        {
            RefreshCron();
        }

        /// <summary>
        /// The To time is read only while this box is checked, so its editor is enabled to match
        /// before the rebuild.
        /// </summary>
        private void ToCheckEdit_CheckedChanged(object sender, EventArgs e)
        {
            ToTimeStampTimeEdit.Enabled = ToCheckEdit.Checked;
            RefreshCron();
        }

        /// <summary>
        /// Overwrites whatever the output box holds, including typed or pasted text.
        /// </summary>
        private void RefreshCron()
        {
            OutputTextBox.Text = CreateCronPiece();
        }

        /// <summary>
        /// The pasted text is taken from the event arguments, not read back from the box.
        /// </summary>
        private void OutputTextBox_Pasted(object sender, DevExpressClipboardEventArgs e)
        {
            UserPasteCron(e.ClipboardText);
        }

        /// <summary>
        /// While the box has focus, typing does not refresh the description; OutputTextBox_Leave
        /// does that once focus moves away. Text set by code while the box is unfocused refreshes
        /// the description at once.
        /// </summary>
        private void OutputTextBox_TextChanged(object sender, EventArgs e)
        {
            if (!OutputTextBox.Focused)
            {
                ChangeHumanReadable();
            }
        }

        private void OutputTextBox_Leave(object sender, EventArgs e)
        {
            ChangeHumanReadable();
        }

        /// <summary>
        /// Chooses the tab and loads the controls from the pasted string, then writes the string
        /// itself last. That keeps it shown over any rebuild the earlier steps raised.
        /// </summary>
        private void UserPasteCron(string clipboardText)
        {
            var cronType = CronUtility.GetTypeFromCron(clipboardText);
            var page = GetCronTabFromCron(cronType);

            // The controls are loaded from the pasted text, the same text the tab is chosen from.
            LoadExistingCron(clipboardText, cronType);
            FrequenceTabControl.SelectedTabPage = page;
            OutputTextBox.Text = clipboardText;
            // Called directly because the paste lands while the box has focus, and TextChanged
            // skips the description then.
            ChangeHumanReadable();
        }

        /// <summary>
        /// A null description leaves the pane empty.
        /// </summary>
        private void ChangeHumanReadable()
        {
            var result = CronUtility.GetDescription(OutputTextBox.Text);

            HumanReadableRichEdit.Text = result?.HumanReadable;
        }

        /// <summary>
        /// Spreads a parsed expression over the controls. If the parser returns null, every control
        /// stays as it was. Parsed fields that are not numbers are skipped, and most steps set
        /// controls only for the cronType given.
        /// </summary>
        private void LoadExistingCron(string cronString, CronType? cronType)
        {
            var cronObject = CronParser.GetCronObjectFromString(cronString);
            if (cronObject == null)
            {
                return;
            }

            // Only a weekly day list and a ',' or yearly month list check items below, so checks
            // left from before are cleared first.
            foreach (var item in WeeksCheckedListBox.Items.Concat(MonthsOfYearComboBox.Properties.Items).ToList())
            {
                item.CheckState = CheckState.Unchecked;
            }

            // The parsed From time is always applied, while the To time is only set when the
            // expression has an end time; a missing end clears the box.
            FromTimeStampTimeEdit.Time = cronObject.TimeStampFrom;

            if (cronObject.TimeStampTo != null)
            {
                ToTimeStampTimeEdit.Time = cronObject.TimeStampTo.Value;
                ToCheckEdit.CheckState = CheckState.Checked;
            }
            else
            {
                ToCheckEdit.CheckState = CheckState.Unchecked;
            }

            // The Once date editor takes the parsed Date whatever the expression's type.
            OnceDateEdit.EditValue = cronObject.Date;

            // For Minutes and Hours the interval comes from the minute or hour of the parsed From
            // time. A value of 0 leaves the box unchanged, since its minimum is 1.
            if (cronType == CronType.Minutes && cronObject.TimeStampFrom.Minute > 0)
            {
                MinutesNumericUpDown.Value = cronObject.TimeStampFrom.Minute;
            }
            else if (cronType == CronType.Hours && cronObject.TimeStampFrom.Hour > 0)
            {
                HoursNumericUpDown.Value = cronObject.TimeStampFrom.Hour;
            }

            // RepeatingDay is a day interval for Daily but a DayOfMonthPeriodicity value for
            // Monthly and Yearly. Other types ignore it.
            if (int.TryParse(cronObject.RepeatingDay, out var day) && cronType != null)
            {
                switch (cronType)
                {
                    case CronType.Daily:
                        DaysNumericUpDown.Value = day;
                        break;
                    case CronType.Monthly:
                        MonthlyPeriodicityMonthComboBox.EditValue =
                            DayOfMonth.GetDayOfMonthName((DayOfMonthPeriodicity)day);
                        break;
                    case CronType.Yearly:
                        MonthlyPeriodicityYearComboBox.EditValue =
                            DayOfMonth.GetDayOfMonthName((DayOfMonthPeriodicity)day);
                        break;
                }
            }

            if (int.TryParse(cronObject.DayFrom, out var dayFrom))
            {
                // Day, month and year ranges are stored as full dates of which only that part is
                // read, so the other parts are ones that every day, month and year has: January
                // for a day, the 1st for a month, January 1st for a year.
                StartDayDateEdit.DateTime = new DateTime(DateTime.Today.Year, 1, dayFrom);
            }

            if (int.TryParse(cronObject.DayTo, out var dayTo))
            {
                EndDayDateEdit.DateTime = new DateTime(DateTime.Today.Year, 1, dayTo);
            }

            // Whenever RepeatingMonth is a single number, it sets the month interval whatever the
            // type. A list such as 1,4,7 fails TryParse here and is handled by the month check
            // below.
            if (int.TryParse(cronObject.RepeatingMonth, out var monthlyMonthInterval))
            {
                MonthlyIntervalMonthNumericUpDown.Value = monthlyMonthInterval;
            }
            // A yearly expression names its months, also when it names only one.
            if ((cronObject.RepeatingMonth?.Contains(",") ?? false) || cronType == CronType.Yearly)
            {
                // Entries that fail to parse become -1 instead of being dropped from the list.
                var months =
                    cronObject.RepeatingMonth.Split(',').Select(s =>
                        int.TryParse(s, out var i) ? (MonthOfYearPeriodicity)i : (MonthOfYearPeriodicity)(-1));
                foreach (var item in MonthsOfYearComboBox.Properties.Items.ToList())
                {
                    if (months.Contains((MonthOfYearPeriodicity)item.Value))
                    {
                        item.CheckState = CheckState.Checked;
                    }
                }
            }

            if (int.TryParse(cronObject.MonthFrom, out var monthFrom))
            {
                StartMonthDateEdit.DateTime = new DateTime(DateTime.Today.Year, monthFrom, 1);
            }

            if (int.TryParse(cronObject.MonthTo, out var monthTo))
            {
                EndMonthDateEdit.DateTime = new DateTime(DateTime.Today.Year, monthTo, 1);
            }

            // YearPeriodicity sets the year interval box, whose minimum is 1.
            if (int.TryParse(cronObject.YearPeriodicity, out var yearInterval))
            {
                YearRepeatNumericUpDown.Value = yearInterval;
            }

            if (int.TryParse(cronObject.YearFrom, out var yearFrom))
            {
                StartYearDateEdit.DateTime = new DateTime(yearFrom, 1, 1);
            }

            if (int.TryParse(cronObject.YearTo, out var yearTo))
            {
                EndYearDateEdit.DateTime = new DateTime(yearTo, 1, 1);
            }

            // Weekly checks every listed day. Monthly and Yearly combos show only the first listed
            // day, and an empty list gives the enum's default value.
            if (cronObject.DayOfWeeks != null)
            {
                var weekDays = cronObject.DayOfWeeks.ToList();

                switch (cronType)
                {
                    case CronType.Weekly:
                        foreach (var item in WeeksCheckedListBox.Items.ToList())
                        {
                            if (weekDays.Contains((DayOfWeekPeriodicity)item.Value))
                            {
                                item.CheckState = CheckState.Checked;
                            }
                        }

                        break;
                    case CronType.Monthly:
                        WeeklyPeriodicityMonthComboBox.EditValue =
                            DayOfWeek.GetName(weekDays.FirstOrDefault());
                        break;
                    case CronType.Yearly:
                        WeeklyPeriodicityYearComboBox.EditValue =
                            DayOfWeek.GetName(weekDays.FirstOrDefault());
                        break;
                }
            }

            // This runs after the RepeatingDay step, so for Monthly and Yearly a parsed
            // day-of-month periodicity replaces the combo value set there.
            if (cronObject.DayOfMonth is DayOfMonthPeriodicity dayOfMonth)
            {
                switch (cronType)
                {
                    case CronType.Monthly:
                        MonthlyPeriodicityMonthComboBox.EditValue = DayOfMonth.GetDayOfMonthName(dayOfMonth);
                        break;
                    case CronType.Yearly:
                        MonthlyPeriodicityYearComboBox.EditValue = DayOfMonth.GetDayOfMonthName(dayOfMonth);
                        break;
                }
            }
        }

        /// <summary>
        /// Maps a type to its tab. Null, or any type not listed, falls back to Once.
        /// </summary>
        private XtraTabPage GetCronTabFromCron(CronType? inputCronType)
        {
            if (inputCronType == null)
            {
                return OnceXtraTabPage;
            }

            switch (inputCronType)
            {
                case CronType.Once:
                    return OnceXtraTabPage;
                case CronType.Minutes:
                    return MinutesXtraTabPage;
                case CronType.Hours:
                    return HoursXtraTabPage;
                case CronType.Daily:
                    return DaysXtraTabPage;
                case CronType.Weekly:
                    return WeeksXtraTabPage;
                case CronType.Monthly:
                    return MonthsXtraTabPage;
                case CronType.Yearly:
                    return YearsXtraTabPage;
            }

            return OnceXtraTabPage;
        }

        /// <summary>
        /// Fills a seven-placeholder template in three passes: the time fields, then the selected
        /// tab's own fields, then ? for the unused day field and a default for every field still
        /// open.
        /// </summary>
        private string CreateCronPiece()
        {
            var selectedPage = FrequenceTabControl.SelectedTabPage;
            var result = "{Seconds} {Minutes} {Hours} {DayOfMonth} {Month} {DayOfWeek} {Year}";
            // The Minutes and Hours tabs fill their own time fields, so the shared From/To block
            // is skipped for them.
            if (FrequenceTabControl.SelectedTabPage != MinutesXtraTabPage &&
                FrequenceTabControl.SelectedTabPage != HoursXtraTabPage)
            {
                var second = FromTimeStampTimeEdit.Time.Second.ToString();
                var minutes = FromTimeStampTimeEdit.Time.Minute.ToString();
                var hour = FromTimeStampTimeEdit.Time.Hour.ToString();
                // With To checked each part becomes a range. From 08:30:00 and To 17:45:00 give
                // seconds 0-0, minutes 30-45 and hours 8-17.
                if (ToCheckEdit.Checked)
                {
                    second = $"{second}-{ToTimeStampTimeEdit.Time.Second}";
                    minutes = $"{minutes}-{ToTimeStampTimeEdit.Time.Minute}";
                    hour = $"{hour}-{ToTimeStampTimeEdit.Time.Hour}";
                }

                result = result.FormatValues(new { Seconds = second, Minutes = minutes, Hours = hour });
            }

            if (selectedPage == MinutesXtraTabPage)
            {
                result = CreateCronFromMinutes(result);
            }

            if (selectedPage == HoursXtraTabPage)
            {
                result = CreateCronFromHours(result);
            }

            if (selectedPage == DaysXtraTabPage)
            {
                result = CreateCronFromDays(result);
            }

            if (selectedPage == WeeksXtraTabPage)
            {
                result = CreateCronFromWeeks(result);
            }

            if (selectedPage == MonthsXtraTabPage)
            {
                result = CreateCronFromMonths(result);
            }

            if (selectedPage == YearsXtraTabPage)
            {
                result = CreateCronFromYears(result);
            }

            if (selectedPage == OnceXtraTabPage)
            {
                result = CreateCronFromOnce(result);
            }

            // Must run before the defaults, because it tells from the placeholders still present
            // which day field the tab filled.
            result = EnsureOnlyOneDay(result);
            result = result.FormatValues(new
            {
                Seconds = "*", Minutes = "*", Hours = "*", DayOfMonth = "*", Month = "*", DayOfWeek = "?",
                Year = "*"
            });
            return result;
        }

        /// <summary>
        /// Only one of day of month and day of week may be set, so when a tab filled one, the other
        /// gets ?. Weeks fills only day of week and gets ? for day of month. Days and Once fill
        /// only day of month. With both or neither filled, the text comes back unchanged.
        /// </summary>
        private string EnsureOnlyOneDay(string result)
        {
            if (!result.Contains("{DayOfMonth}"))
            {
                return result.FormatValues(new { DayOfWeek = "?" });
            }

            if (!result.Contains("{DayOfWeek}"))
            {
                return result.FormatValues(new { DayOfMonth = "?" });
            }

            return result;
        }

        private string CreateCronFromMinutes(string result)
        {
            var second = FromTimeStampTimeEdit.Time.Second.ToString();
            if (ToCheckEdit.Checked)
            {
                second = $"{second}-{ToTimeStampTimeEdit.Time.Second}";
            }

            return result.FormatValues(new
                { Second = "*/1", Hours = "*", Minutes = $"*/{MinutesNumericUpDown.Value}", Seconds = second });
        }

        private string CreateCronFromHours(string result)
        {
            var second = FromTimeStampTimeEdit.Time.Second.ToString();
            var minutes = FromTimeStampTimeEdit.Time.Minute.ToString();
            if (ToCheckEdit.Checked)
            {
                second = $"{second}-{ToTimeStampTimeEdit.Time.Second}";
                minutes = $"{minutes}-{ToTimeStampTimeEdit.Time.Minute}";
            }

            return result.FormatValues(new
            {
                Second = "*/1", Hours = $"*/{HoursNumericUpDown.Value}", Minutes = minutes,
                Seconds = second
            });
        }

        private string CreateCronFromDays(string result)
        {
            var startDate = "*";
            if (StartDayDateEdit.EditValue != null)
            {
                startDate = StartDayDateEdit.DateTime.Day.ToString();
            }

            if (EndDayDateEdit.EditValue != null)
            {
                startDate = StartDayDateEdit.EditValue != null ? StartDayDateEdit.DateTime.Day.ToString() : "1";
                startDate = $"{startDate}-{EndDayDateEdit.DateTime.Day}";
            }

            return result.FormatValues(new { DayOfMonth = $"{startDate}/{DaysNumericUpDown.Value}" });
        }

        /// <summary>
        /// The checked values are the ints stored by SetupControlValues, cast back to the enum.
        /// </summary>
        private string CreateCronFromWeeks(string result)
        {
            var weekDays = WeeksCheckedListBox.Items.GetCheckedValues().Cast<DayOfWeekPeriodicity>();
            return result.FormatValues(new { DayOfWeek = ShortenWeekDays(weekDays) });
        }

        /// <summary>
        /// A list that IsEveryWeekInList accepts, or an empty one, gives *. Otherwise the short
        /// names are joined with commas and blank names are dropped.
        /// </summary>
        private string ShortenWeekDays(IEnumerable<DayOfWeekPeriodicity> weekDays)
        {
            if (DayOfWeek.IsEveryWeekInList(weekDays) || !weekDays.Any())
            {
                return "*";
            }

            return weekDays.Select(day => day.GetShortWeekDayName()).TakeNotNull().Aggregate((current, next) =>
                string.IsNullOrWhiteSpace(next) ? current : current + "," + next);
        }

        /// <summary>
        /// The month field is start/interval, with the same range rules as the Days tab. Day of
        /// month and day of week come from the two combos, and both fields are filled, so
        /// EnsureOnlyOneDay leaves them as the helpers made them.
        /// </summary>
        private string CreateCronFromMonths(string result)
        {
            var startDate = "*";
            if (StartMonthDateEdit.EditValue != null)
            {
                startDate = StartMonthDateEdit.DateTime.Month.ToString();
            }

            if (EndMonthDateEdit.EditValue != null)
            {
                startDate = StartMonthDateEdit.EditValue != null ? StartMonthDateEdit.DateTime.Month.ToString() : "1";
                startDate = $"{startDate}-{EndMonthDateEdit.DateTime.Month}";
            }

            var dayOfWeek = CreateDayOfWeekFromPeriodicityWeekDay(
                (DayOfWeekPeriodicity)WeeklyPeriodicityMonthComboBox.SelectedIndex,
                (DayOfMonthPeriodicity)MonthlyPeriodicityMonthComboBox.SelectedIndex);
            var dayInMonth = CreateDayOfMonthFromPeriodicityWeekDay(
                (DayOfWeekPeriodicity)WeeklyPeriodicityMonthComboBox.SelectedIndex,
                (DayOfMonthPeriodicity)MonthlyPeriodicityMonthComboBox.SelectedIndex);
            return result.FormatValues(new
            {
                DayOfMonth = dayInMonth, Month = $"{startDate}/{MonthlyIntervalMonthNumericUpDown.Value}",
                DayOfWeek = dayOfWeek
            });
        }

        /// <summary>
        /// Day gives a plain day number, or L for the last day. WorkDay appends W, or gives LW for
        /// the last. Any weekday gives ?, because the weekday goes in the day-of-week field.
        /// </summary>
        private string CreateDayOfMonthFromPeriodicityWeekDay(DayOfWeekPeriodicity dayOfWeekPeriodicity,
            DayOfMonthPeriodicity dayOfMonthPeriodicity)
        {
            switch (dayOfWeekPeriodicity)
            {
                case DayOfWeekPeriodicity.Day:
                    return dayOfMonthPeriodicity == DayOfMonthPeriodicity.Last
                        ? "L"
                        : ((int)dayOfMonthPeriodicity).ToString();
                case DayOfWeekPeriodicity.WorkDay:
                    return dayOfMonthPeriodicity == DayOfMonthPeriodicity.Last
                        ? "LW"
                        : $"{(int)dayOfMonthPeriodicity}W";
                default:
                    return "?";
            }
        }

        /// <summary>
        /// The counterpart of the day-of-month helper. Day and WorkDay give ?. A weekday with Last
        /// gives its enum value plus one followed by L. Otherwise it gives the short name, #, and
        /// the periodicity number. A weekday with no short name gives *.
        /// </summary>
        private string CreateDayOfWeekFromPeriodicityWeekDay(DayOfWeekPeriodicity dayOfWeekPeriodicity,
            DayOfMonthPeriodicity dayOfMonthPeriodicity)
        {
            if (dayOfWeekPeriodicity == DayOfWeekPeriodicity.Day || dayOfWeekPeriodicity == DayOfWeekPeriodicity.WorkDay)
            {
                return "?";
            }

            if (dayOfMonthPeriodicity == DayOfMonthPeriodicity.Last)
            {
                return $"{(int)dayOfWeekPeriodicity + 1}L";
            }

            var shortName = dayOfWeekPeriodicity.GetShortWeekDayName();
            if (shortName != null)
            {
                return $"{shortName}#{(int)dayOfMonthPeriodicity}";
            }

            return "*";
        }

        /// <summary>
        /// The year field is start-end/interval as on the other tabs, and an end year with no start
        /// uses 1 as the start. Months become * when every month or none is checked; otherwise they
        /// are the distinct checked numbers joined by commas.
        /// </summary>
        private string CreateCronFromYears(string result)
        {
            var startDate = "*";
            if (StartYearDateEdit.EditValue != null)
            {
                startDate = StartYearDateEdit.DateTime.Year.ToString();
            }

            if (EndYearDateEdit.EditValue != null)
            {
                startDate = StartYearDateEdit.EditValue != null ? StartYearDateEdit.DateTime.Year.ToString() : "1";
                startDate = $"{startDate}-{EndYearDateEdit.DateTime.Year}";
            }

            var finalMonthList = MonthsOfYearComboBox.Properties.GetItems().GetCheckedValues()?.Cast<int>().ToList() ??
                                 new List<int>();

            var months = finalMonthList.IsEqualTo(MonthOfYear.GetMonthOfYearList().Cast<int>()) ? "*" :
                string.Join(",", finalMonthList.Distinct());

            var dayOfWeek = CreateDayOfWeekFromPeriodicityWeekDay(
                (DayOfWeekPeriodicity)WeeklyPeriodicityYearComboBox.SelectedIndex,
                (DayOfMonthPeriodicity)MonthlyPeriodicityYearComboBox.SelectedIndex);
            var dayInMonth = CreateDayOfMonthFromPeriodicityWeekDay(
                (DayOfWeekPeriodicity)WeeklyPeriodicityYearComboBox.SelectedIndex,
                (DayOfMonthPeriodicity)MonthlyPeriodicityYearComboBox.SelectedIndex);
            return result.FormatValues(new
            {
                DayOfMonth = dayInMonth,
                Month = string.IsNullOrWhiteSpace(months) ? "*" : months, DayOfWeek = dayOfWeek,
                Year = $"{startDate}/{YearRepeatNumericUpDown.Value}"
            });
        }

        /// <summary>
        /// Pins the run to the chosen date's day, month and year. With no date in the editor the
        /// template comes back unchanged and the defaults fill those fields.
        /// </summary>
        private string CreateCronFromOnce(string result)
        {
            DateTime date;
            if (OnceDateEdit.EditValue is DateTime dateTime)
            {
                date = dateTime;
            }
            else
            {
                return result;
            }

            return result.FormatValues(new { DayOfMonth = date.Day, Month = date.Month, Year = date.Year });
        }

        /// <summary>
        /// Selects all of the stored string when the read-only box gains focus.
        /// </summary>
        private void InputTextEdit_Enter(object sender, EventArgs e)
        {
            InputTextEdit.SelectAll();
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls from the form's resources and wires their events.
        /// Number boxes, date, time and combo editors call ValueChangedRefreshCron, and the tab
        /// control raises SelectedPageChanged. The output box raises Pasted, TextChanged and Leave.
        /// The designer leaves the Minutes page selected, and the constructor then changes it.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(CronEditor));
            this.FrequenceTabControl = new DevExpress.XtraTab.XtraTabControl();
            this.MinutesXtraTabPage = new DevExpress.XtraTab.XtraTabPage();
            this.MinuteLayoutControl = new DevExpress.XtraLayout.LayoutControl();
            this.MinutesNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.IntervalMinutes = new DevExpress.XtraLayout.LayoutControlItem();
            this.MinuteLabel = new DevExpress.XtraLayout.SimpleLabelItem();
            this.HoursXtraTabPage = new DevExpress.XtraTab.XtraTabPage();
            this.HourLayoutControl = new DevExpress.XtraLayout.LayoutControl();
            this.HoursNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.layoutControlGroup2 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.IntervalHours = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.HourLabel = new DevExpress.XtraLayout.SimpleLabelItem();
            this.DaysXtraTabPage = new DevExpress.XtraTab.XtraTabPage();
            this.DayLayoutControl = new DevExpress.XtraLayout.LayoutControl();
            this.EndDayDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.StartDayDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.DaysNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.layoutControlGroup3 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.IntervalDays = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem7 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.DayOptionalGroup = new DevExpress.XtraLayout.LayoutControlGroup();
            this.emptySpaceItem3 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.DayStartItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.DayEndItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.DayLabel = new DevExpress.XtraLayout.SimpleLabelItem();
            this.WeeksXtraTabPage = new DevExpress.XtraTab.XtraTabPage();
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.WeeksCheckedListBox = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.layoutControlGroup4 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.WeekCheckedListBoxItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem9 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem10 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.MonthsXtraTabPage = new DevExpress.XtraTab.XtraTabPage();
            this.MonthsLayoutControl = new DevExpress.XtraLayout.LayoutControl();
            this.WeeklyPeriodicityMonthComboBox = new DevExpress.XtraEditors.ComboBoxEdit();
            this.MonthlyIntervalMonthNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.EndMonthDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.StartMonthDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.MonthlyPeriodicityMonthComboBox = new DevExpress.XtraEditors.ComboBoxEdit();
            this.layoutControlGroup9 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.MonthlyPeriodicityItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.MonthlyIntervalItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.WeeklyPeriodicityItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.MonthLabel = new DevExpress.XtraLayout.SimpleLabelItem();
            this.emptySpaceItem6 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.MonthOptionalGroup = new DevExpress.XtraLayout.LayoutControlGroup();
            this.StartMonthItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.EndMonthItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.YearsXtraTabPage = new DevExpress.XtraTab.XtraTabPage();
            this.YearLayoutControl = new DevExpress.XtraLayout.LayoutControl();
            this.EndYearDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.WeeklyPeriodicityYearComboBox = new DevExpress.XtraEditors.ComboBoxEdit();
            this.MonthlyPeriodicityYearComboBox = new DevExpress.XtraEditors.ComboBoxEdit();
            this.YearRepeatNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.MonthsOfYearComboBox = new DevExpress.XtraEditors.CheckedComboBoxEdit();
            this.StartYearDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.layoutControlGroup6 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.ThePeriodicityNumberItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.YearlyDayItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.RecurYearsItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.YearLabelItem = new DevExpress.XtraLayout.SimpleLabelItem();
            this.MultipleMonthItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem4 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.YearOptionalGroup = new DevExpress.XtraLayout.LayoutControlGroup();
            this.StartYearItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.EndYearItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.OnceXtraTabPage = new DevExpress.XtraTab.XtraTabPage();
            this.OnceLayoutControl = new DevExpress.XtraLayout.LayoutControl();
            this.OnceDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.layoutControlGroup7 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.Once = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem5 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem8 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.DisplayPanel = new DevExpress.XtraEditors.PanelControl();
            this.DisplayLayoutControl = new DevExpress.XtraLayout.LayoutControl();
            this.HumanReadableRichEdit = new DevExpress.XtraRichEdit.RichEditControl();
            this.ResetButton = new DevExpress.XtraEditors.SimpleButton();
            this.ClearButton = new DevExpress.XtraEditors.SimpleButton();
            this.SaveButton = new DevExpress.XtraEditors.SimpleButton();
            this.OutputTextBox = new ClipboardTextEdit();
            this.InputTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.InputItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.ResetItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.HumanReadableItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.OutputItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.ClearItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.SaveItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.TimeStampLayoutControl = new DevExpress.XtraLayout.LayoutControl();
            this.ToCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.ToTimeStampTimeEdit = new DevExpress.XtraEditors.TimeEdit();
            this.FromTimeStampTimeEdit = new DevExpress.XtraEditors.TimeEdit();
            this.layoutControlGroup8 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.TimeStampFromItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.TimeStampToItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.ToCheckItem = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.FrequenceTabControl)).BeginInit();
            this.FrequenceTabControl.SuspendLayout();
            this.MinutesXtraTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MinuteLayoutControl)).BeginInit();
            this.MinuteLayoutControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MinutesNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.IntervalMinutes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MinuteLabel)).BeginInit();
            this.HoursXtraTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HourLayoutControl)).BeginInit();
            this.HourLayoutControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HoursNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.IntervalHours)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HourLabel)).BeginInit();
            this.DaysXtraTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DayLayoutControl)).BeginInit();
            this.DayLayoutControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.EndDayDateEdit.Properties.CalendarTimeProperties))
                .BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndDayDateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartDayDateEdit.Properties.CalendarTimeProperties))
                .BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartDayDateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DaysNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.IntervalDays)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DayOptionalGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DayStartItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DayEndItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DayLabel)).BeginInit();
            this.WeeksXtraTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.WeeksCheckedListBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WeekCheckedListBoxItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem10)).BeginInit();
            this.MonthsXtraTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MonthsLayoutControl)).BeginInit();
            this.MonthsLayoutControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.WeeklyPeriodicityMonthComboBox.Properties))
                .BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonthlyIntervalMonthNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndMonthDateEdit.Properties.CalendarTimeProperties))
                .BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndMonthDateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartMonthDateEdit.Properties.CalendarTimeProperties))
                .BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartMonthDateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonthlyPeriodicityMonthComboBox.Properties))
                .BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonthlyPeriodicityItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonthlyIntervalItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WeeklyPeriodicityItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonthLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonthOptionalGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartMonthItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndMonthItem)).BeginInit();
            this.YearsXtraTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.YearLayoutControl)).BeginInit();
            this.YearLayoutControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.EndYearDateEdit.Properties.CalendarTimeProperties))
                .BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndYearDateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WeeklyPeriodicityYearComboBox.Properties))
                .BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonthlyPeriodicityYearComboBox.Properties))
                .BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.YearRepeatNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonthsOfYearComboBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartYearDateEdit.Properties.CalendarTimeProperties))
                .BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartYearDateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ThePeriodicityNumberItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.YearlyDayItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RecurYearsItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.YearLabelItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MultipleMonthItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.YearOptionalGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartYearItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndYearItem)).BeginInit();
            this.OnceXtraTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OnceLayoutControl)).BeginInit();
            this.OnceLayoutControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OnceDateEdit.Properties.CalendarTimeProperties))
                .BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OnceDateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Once)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DisplayPanel)).BeginInit();
            this.DisplayPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DisplayLayoutControl)).BeginInit();
            this.DisplayLayoutControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.InputTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.InputItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ResetItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HumanReadableItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OutputItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClearItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SaveItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TimeStampLayoutControl)).BeginInit();
            this.TimeStampLayoutControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ToCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ToTimeStampTimeEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FromTimeStampTimeEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TimeStampFromItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TimeStampToItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ToCheckItem)).BeginInit();
            this.SuspendLayout();
            // 
            // FrequenceTabControl
            // 
            resources.ApplyResources(this.FrequenceTabControl, "FrequenceTabControl");
            this.FrequenceTabControl.Name = "FrequenceTabControl";
            this.FrequenceTabControl.SelectedTabPage = this.MinutesXtraTabPage;
            this.FrequenceTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[]
            {
                this.MinutesXtraTabPage,
                this.HoursXtraTabPage,
                this.DaysXtraTabPage,
                this.WeeksXtraTabPage,
                this.MonthsXtraTabPage,
                this.YearsXtraTabPage,
                this.OnceXtraTabPage
            });
            this.FrequenceTabControl.SelectedPageChanged +=
                new DevExpress.XtraTab.TabPageChangedEventHandler(this.FrequenceTabControl_SelectedPageChanged);
            // 
            // MinutesXtraTabPage
            // 
            this.MinutesXtraTabPage.Controls.Add(this.MinuteLayoutControl);
            this.MinutesXtraTabPage.Name = "MinutesXtraTabPage";
            resources.ApplyResources(this.MinutesXtraTabPage, "MinutesXtraTabPage");
            // 
            // MinuteLayoutControl
            // 
            this.MinuteLayoutControl.Controls.Add(this.MinutesNumericUpDown);
            resources.ApplyResources(this.MinuteLayoutControl, "MinuteLayoutControl");
            this.MinuteLayoutControl.Name = "MinuteLayoutControl";
            this.MinuteLayoutControl.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize =
                new System.Drawing.Rectangle(1021, 13, 812, 500);
            this.MinuteLayoutControl.Root = this.layoutControlGroup1;
            // 
            // MinutesNumericUpDown
            // 
            resources.ApplyResources(this.MinutesNumericUpDown, "MinutesNumericUpDown");
            this.MinutesNumericUpDown.Maximum = new decimal(new int[]
            {
                59,
                0,
                0,
                0
            });
            this.MinutesNumericUpDown.Minimum = new decimal(new int[]
            {
                1,
                0,
                0,
                0
            });
            this.MinutesNumericUpDown.Name = "MinutesNumericUpDown";
            this.MinutesNumericUpDown.Value = new decimal(new int[]
            {
                1,
                0,
                0,
                0
            });
            this.MinutesNumericUpDown.ValueChanged += new System.EventHandler(this.ValueChangedRefreshCron);
            this.MinutesNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Input_KeyUp);
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[]
            {
                this.emptySpaceItem1,
                this.IntervalMinutes,
                this.MinuteLabel
            });
            this.layoutControlGroup1.Name = "Root";
            this.layoutControlGroup1.Size = new System.Drawing.Size(532, 221);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(0, 30);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(512, 171);
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // IntervalMinutes
            // 
            this.IntervalMinutes.Control = this.MinutesNumericUpDown;
            this.IntervalMinutes.Location = new System.Drawing.Point(0, 0);
            this.IntervalMinutes.MaxSize = new System.Drawing.Size(175, 30);
            this.IntervalMinutes.MinSize = new System.Drawing.Size(175, 30);
            this.IntervalMinutes.Name = "IntervalMinutes";
            this.IntervalMinutes.Size = new System.Drawing.Size(175, 30);
            this.IntervalMinutes.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(this.IntervalMinutes, "IntervalMinutes");
            this.IntervalMinutes.TextSize = new System.Drawing.Size(64, 13);
            // 
            // MinuteLabel
            // 
            this.MinuteLabel.AllowHotTrack = false;
            this.MinuteLabel.Location = new System.Drawing.Point(175, 0);
            this.MinuteLabel.Name = "MinuteLabel";
            this.MinuteLabel.Size = new System.Drawing.Size(337, 30);
            resources.ApplyResources(this.MinuteLabel, "MinuteLabel");
            this.MinuteLabel.TextSize = new System.Drawing.Size(64, 13);
            // 
            // HoursXtraTabPage
            // 
            this.HoursXtraTabPage.Controls.Add(this.HourLayoutControl);
            this.HoursXtraTabPage.Name = "HoursXtraTabPage";
            resources.ApplyResources(this.HoursXtraTabPage, "HoursXtraTabPage");
            // 
            // HourLayoutControl
            // 
            this.HourLayoutControl.Controls.Add(this.HoursNumericUpDown);
            resources.ApplyResources(this.HourLayoutControl, "HourLayoutControl");
            this.HourLayoutControl.Name = "HourLayoutControl";
            this.HourLayoutControl.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize =
                new System.Drawing.Rectangle(1021, 13, 812, 500);
            this.HourLayoutControl.Root = this.layoutControlGroup2;
            // 
            // HoursNumericUpDown
            // 
            resources.ApplyResources(this.HoursNumericUpDown, "HoursNumericUpDown");
            this.HoursNumericUpDown.Maximum = new decimal(new int[]
            {
                23,
                0,
                0,
                0
            });
            this.HoursNumericUpDown.Minimum = new decimal(new int[]
            {
                1,
                0,
                0,
                0
            });
            this.HoursNumericUpDown.Name = "HoursNumericUpDown";
            this.HoursNumericUpDown.Value = new decimal(new int[]
            {
                1,
                0,
                0,
                0
            });
            this.HoursNumericUpDown.ValueChanged += new System.EventHandler(this.ValueChangedRefreshCron);
            this.HoursNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Input_KeyUp);
            // 
            // layoutControlGroup2
            // 
            this.layoutControlGroup2.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup2.GroupBordersVisible = false;
            this.layoutControlGroup2.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[]
            {
                this.IntervalHours,
                this.emptySpaceItem2,
                this.HourLabel
            });
            this.layoutControlGroup2.Name = "Root";
            this.layoutControlGroup2.Size = new System.Drawing.Size(532, 221);
            this.layoutControlGroup2.TextVisible = false;
            // 
            // IntervalHours
            // 
            this.IntervalHours.Control = this.HoursNumericUpDown;
            this.IntervalHours.Location = new System.Drawing.Point(0, 0);
            this.IntervalHours.MaxSize = new System.Drawing.Size(175, 30);
            this.IntervalHours.MinSize = new System.Drawing.Size(175, 30);
            this.IntervalHours.Name = "IntervalHours";
            this.IntervalHours.Size = new System.Drawing.Size(175, 30);
            this.IntervalHours.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(this.IntervalHours, "IntervalHours");
            this.IntervalHours.TextSize = new System.Drawing.Size(60, 13);
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.Location = new System.Drawing.Point(0, 30);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(512, 171);
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // HourLabel
            // 
            this.HourLabel.AllowHotTrack = false;
            resources.ApplyResources(this.HourLabel, "HourLabel");
            this.HourLabel.Location = new System.Drawing.Point(175, 0);
            this.HourLabel.Name = "HourLabel";
            this.HourLabel.Size = new System.Drawing.Size(337, 30);
            this.HourLabel.TextSize = new System.Drawing.Size(60, 13);
            // 
            // DaysXtraTabPage
            // 
            this.DaysXtraTabPage.Controls.Add(this.DayLayoutControl);
            this.DaysXtraTabPage.Name = "DaysXtraTabPage";
            resources.ApplyResources(this.DaysXtraTabPage, "DaysXtraTabPage");
            // 
            // DayLayoutControl
            // 
            this.DayLayoutControl.Controls.Add(this.EndDayDateEdit);
            this.DayLayoutControl.Controls.Add(this.StartDayDateEdit);
            this.DayLayoutControl.Controls.Add(this.DaysNumericUpDown);
            resources.ApplyResources(this.DayLayoutControl, "DayLayoutControl");
            this.DayLayoutControl.Name = "DayLayoutControl";
            this.DayLayoutControl.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize =
                new System.Drawing.Rectangle(1021, 13, 812, 500);
            this.DayLayoutControl.Root = this.layoutControlGroup3;
            // 
            // EndDayDateEdit
            // 
            resources.ApplyResources(this.EndDayDateEdit, "EndDayDateEdit");
            this.EndDayDateEdit.Name = "EndDayDateEdit";
            this.EndDayDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
            {
                new DevExpress.XtraEditors.Controls.EditorButton(
                    ((DevExpress.XtraEditors.Controls.ButtonPredefines) (resources.GetObject(
                        "EndDayDateEdit.Properties.Buttons"))))
            });
            this.EndDayDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(
                new DevExpress.XtraEditors.Controls.EditorButton[]
                {
                    new DevExpress.XtraEditors.Controls.EditorButton(
                        ((DevExpress.XtraEditors.Controls.ButtonPredefines) (resources.GetObject(
                            "EndDayDateEdit.Properties.CalendarTimeProperties.Buttons"))))
                });
            this.EndDayDateEdit.Properties.DisplayFormat.FormatString = "dd";
            this.EndDayDateEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.EndDayDateEdit.Properties.EditFormat.FormatString = "dd";
            this.EndDayDateEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.EndDayDateEdit.Properties.Mask.EditMask = resources.GetString("EndDayDateEdit.Properties.Mask.EditMask");
            this.EndDayDateEdit.Properties.VistaCalendarViewStyle = DevExpress.XtraEditors.VistaCalendarViewStyle.MonthView;
            this.EndDayDateEdit.StyleController = this.DayLayoutControl;
            this.EndDayDateEdit.EditValueChanged += new System.EventHandler(this.ValueChangedRefreshCron);
            // 
            // StartDayDateEdit
            // 
            resources.ApplyResources(this.StartDayDateEdit, "StartDayDateEdit");
            this.StartDayDateEdit.Name = "StartDayDateEdit";
            this.StartDayDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
            {
                new DevExpress.XtraEditors.Controls.EditorButton(
                    ((DevExpress.XtraEditors.Controls.ButtonPredefines) (resources.GetObject(
                        "StartDayDateEdit.Properties.Buttons"))))
            });
            this.StartDayDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(
                new DevExpress.XtraEditors.Controls.EditorButton[]
                {
                    new DevExpress.XtraEditors.Controls.EditorButton(
                        ((DevExpress.XtraEditors.Controls.ButtonPredefines) (resources.GetObject(
                            "StartDayDateEdit.Properties.CalendarTimeProperties.Buttons"))))
                });
            this.StartDayDateEdit.Properties.DisplayFormat.FormatString = "dd";
            this.StartDayDateEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.StartDayDateEdit.Properties.EditFormat.FormatString = "dd";
            this.StartDayDateEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.StartDayDateEdit.Properties.Mask.EditMask =
                resources.GetString("StartDayDateEdit.Properties.Mask.EditMask");
            this.StartDayDateEdit.Properties.VistaCalendarViewStyle = DevExpress.XtraEditors.VistaCalendarViewStyle.MonthView;
            this.StartDayDateEdit.StyleController = this.DayLayoutControl;
            this.StartDayDateEdit.EditValueChanged += new System.EventHandler(this.ValueChangedRefreshCron);
            // 
            // DaysNumericUpDown
            // 
            resources.ApplyResources(this.DaysNumericUpDown, "DaysNumericUpDown");
            this.DaysNumericUpDown.Maximum = new decimal(new int[]
            {
                31,
                0,
                0,
                0
            });
            this.DaysNumericUpDown.Minimum = new decimal(new int[]
            {
                1,
                0,
                0,
                0
            });
            this.DaysNumericUpDown.Name = "DaysNumericUpDown";
            this.DaysNumericUpDown.Value = new decimal(new int[]
            {
                1,
                0,
                0,
                0
            });
            this.DaysNumericUpDown.ValueChanged += new System.EventHandler(this.ValueChangedRefreshCron);
            this.DaysNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Input_KeyUp);
            // 
            // layoutControlGroup3
            // 
            this.layoutControlGroup3.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup3.GroupBordersVisible = false;
            this.layoutControlGroup3.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[]
            {
                this.IntervalDays,
                this.emptySpaceItem7,
                this.DayOptionalGroup,
                this.DayLabel
            });
            this.layoutControlGroup3.Name = "Root";
            this.layoutControlGroup3.Size = new System.Drawing.Size(532, 221);
            this.layoutControlGroup3.TextVisible = false;
            // 
            // IntervalDays
            // 
            this.IntervalDays.Control = this.DaysNumericUpDown;
            this.IntervalDays.Location = new System.Drawing.Point(0, 0);
            this.IntervalDays.MaxSize = new System.Drawing.Size(175, 30);
            this.IntervalDays.MinSize = new System.Drawing.Size(175, 30);
            this.IntervalDays.Name = "IntervalDays";
            this.IntervalDays.Size = new System.Drawing.Size(175, 30);
            this.IntervalDays.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(this.IntervalDays, "IntervalDays");
            this.IntervalDays.TextSize = new System.Drawing.Size(60, 13);
            // 
            // emptySpaceItem7
            // 
            this.emptySpaceItem7.AllowHotTrack = false;
            this.emptySpaceItem7.Location = new System.Drawing.Point(0, 85);
            this.emptySpaceItem7.Name = "emptySpaceItem7";
            this.emptySpaceItem7.Size = new System.Drawing.Size(512, 116);
            this.emptySpaceItem7.TextSize = new System.Drawing.Size(0, 0);
            // 
            // DayOptionalGroup
            // 
            this.DayOptionalGroup.GroupStyle = DevExpress.Utils.GroupStyle.Light;
            this.DayOptionalGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[]
            {
                this.emptySpaceItem3,
                this.DayStartItem,
                this.DayEndItem
            });
            this.DayOptionalGroup.Location = new System.Drawing.Point(0, 30);
            this.DayOptionalGroup.Name = "DayOptionalGroup";
            this.DayOptionalGroup.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.DayOptionalGroup.Size = new System.Drawing.Size(512, 55);
            resources.ApplyResources(this.DayOptionalGroup, "DayOptionalGroup");
            // 
            // emptySpaceItem3
            // 
            this.emptySpaceItem3.AllowHotTrack = false;
            this.emptySpaceItem3.Location = new System.Drawing.Point(350, 0);
            this.emptySpaceItem3.Name = "emptySpaceItem3";
            this.emptySpaceItem3.Size = new System.Drawing.Size(156, 30);
            this.emptySpaceItem3.TextSize = new System.Drawing.Size(0, 0);
            // 
            // DayStartItem
            // 
            this.DayStartItem.Control = this.StartDayDateEdit;
            this.DayStartItem.Location = new System.Drawing.Point(0, 0);
            this.DayStartItem.MaxSize = new System.Drawing.Size(175, 30);
            this.DayStartItem.MinSize = new System.Drawing.Size(175, 30);
            this.DayStartItem.Name = "DayStartItem";
            this.DayStartItem.Size = new System.Drawing.Size(175, 30);
            this.DayStartItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(this.DayStartItem, "DayStartItem");
            this.DayStartItem.TextSize = new System.Drawing.Size(60, 13);
            // 
            // DayEndItem
            // 
            this.DayEndItem.Control = this.EndDayDateEdit;
            this.DayEndItem.Location = new System.Drawing.Point(175, 0);
            this.DayEndItem.MaxSize = new System.Drawing.Size(175, 30);
            this.DayEndItem.MinSize = new System.Drawing.Size(175, 30);
            this.DayEndItem.Name = "DayEndItem";
            this.DayEndItem.Size = new System.Drawing.Size(175, 30);
            this.DayEndItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(this.DayEndItem, "DayEndItem");
            this.DayEndItem.TextSize = new System.Drawing.Size(60, 13);
            // 
            // DayLabel
            // 
            this.DayLabel.AllowHotTrack = false;
            resources.ApplyResources(this.DayLabel, "DayLabel");
            this.DayLabel.Location = new System.Drawing.Point(175, 0);
            this.DayLabel.Name = "DayLabel";
            this.DayLabel.Size = new System.Drawing.Size(337, 30);
            this.DayLabel.TextSize = new System.Drawing.Size(60, 13);
            // 
            // WeeksXtraTabPage
            // 
            this.WeeksXtraTabPage.Controls.Add(this.layoutControl1);
            this.WeeksXtraTabPage.Name = "WeeksXtraTabPage";
            resources.ApplyResources(this.WeeksXtraTabPage, "WeeksXtraTabPage");
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.WeeksCheckedListBox);
            resources.ApplyResources(this.layoutControl1, "layoutControl1");
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize =
                new System.Drawing.Rectangle(1108, 45, 812, 500);
            this.layoutControl1.Root = this.layoutControlGroup4;
            // 
            // WeeksCheckedListBox
            // 
            this.WeeksCheckedListBox.Appearance.BackColor = System.Drawing.Color.White;
            this.WeeksCheckedListBox.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this.WeeksCheckedListBox, "WeeksCheckedListBox");
            this.WeeksCheckedListBox.MultiColumn = true;
            this.WeeksCheckedListBox.Name = "WeeksCheckedListBox";
            this.WeeksCheckedListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.WeeksCheckedListBox.StyleController = this.layoutControl1;
            this.WeeksCheckedListBox.ItemCheck +=
                new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this.WeeksCheckedListBox_ItemCheck);
            // 
            // layoutControlGroup4
            // 
            this.layoutControlGroup4.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup4.GroupBordersVisible = false;
            this.layoutControlGroup4.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[]
            {
                this.WeekCheckedListBoxItem,
                this.emptySpaceItem9,
                this.emptySpaceItem10
            });
            this.layoutControlGroup4.Name = "Root";
            this.layoutControlGroup4.Size = new System.Drawing.Size(532, 230);
            this.layoutControlGroup4.TextVisible = false;
            // 
            // WeekCheckedListBoxItem
            // 
            this.WeekCheckedListBoxItem.Control = this.WeeksCheckedListBox;
            this.WeekCheckedListBoxItem.Location = new System.Drawing.Point(0, 0);
            this.WeekCheckedListBoxItem.MaxSize = new System.Drawing.Size(175, 200);
            this.WeekCheckedListBoxItem.MinSize = new System.Drawing.Size(175, 200);
            this.WeekCheckedListBoxItem.Name = "WeekCheckedListBoxItem";
            this.WeekCheckedListBoxItem.Size = new System.Drawing.Size(175, 200);
            this.WeekCheckedListBoxItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(this.WeekCheckedListBoxItem, "WeekCheckedListBoxItem");
            this.WeekCheckedListBoxItem.TextLocation = DevExpress.Utils.Locations.Top;
            this.WeekCheckedListBoxItem.TextSize = new System.Drawing.Size(43, 13);
            // 
            // emptySpaceItem9
            // 
            this.emptySpaceItem9.AllowHotTrack = false;
            this.emptySpaceItem9.Location = new System.Drawing.Point(0, 200);
            this.emptySpaceItem9.Name = "emptySpaceItem9";
            this.emptySpaceItem9.Size = new System.Drawing.Size(512, 10);
            this.emptySpaceItem9.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem10
            // 
            this.emptySpaceItem10.AllowHotTrack = false;
            this.emptySpaceItem10.Location = new System.Drawing.Point(175, 0);
            this.emptySpaceItem10.Name = "emptySpaceItem10";
            this.emptySpaceItem10.Size = new System.Drawing.Size(337, 200);
            this.emptySpaceItem10.TextSize = new System.Drawing.Size(0, 0);
            // 
            // MonthsXtraTabPage
            // 
            this.MonthsXtraTabPage.Controls.Add(this.MonthsLayoutControl);
            this.MonthsXtraTabPage.Name = "MonthsXtraTabPage";
            resources.ApplyResources(this.MonthsXtraTabPage, "MonthsXtraTabPage");
            // 
            // MonthsLayoutControl
            // 
            this.MonthsLayoutControl.Controls.Add(this.WeeklyPeriodicityMonthComboBox);
            this.MonthsLayoutControl.Controls.Add(this.MonthlyIntervalMonthNumericUpDown);
            this.MonthsLayoutControl.Controls.Add(this.EndMonthDateEdit);
            this.MonthsLayoutControl.Controls.Add(this.StartMonthDateEdit);
            this.MonthsLayoutControl.Controls.Add(this.MonthlyPeriodicityMonthComboBox);
            resources.ApplyResources(this.MonthsLayoutControl, "MonthsLayoutControl");
            this.MonthsLayoutControl.Name = "MonthsLayoutControl";
            this.MonthsLayoutControl.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize =
                new System.Drawing.Rectangle(981, 2, 650, 400);
            this.MonthsLayoutControl.Root = this.layoutControlGroup9;
            // 
            // WeeklyPeriodicityMonthComboBox
            // 
            resources.ApplyResources(this.WeeklyPeriodicityMonthComboBox, "WeeklyPeriodicityMonthComboBox");
            this.WeeklyPeriodicityMonthComboBox.Name = "WeeklyPeriodicityMonthComboBox";
            this.WeeklyPeriodicityMonthComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
            {
                new DevExpress.XtraEditors.Controls.EditorButton(
                    ((DevExpress.XtraEditors.Controls.ButtonPredefines) (resources.GetObject(
                        "WeeklyPeriodicityMonthComboBox.Properties.Buttons"))))
            });
            this.WeeklyPeriodicityMonthComboBox.StyleController = this.MonthsLayoutControl;
            this.WeeklyPeriodicityMonthComboBox.EditValueChanged += new System.EventHandler(this.ValueChangedRefreshCron);
            // 
            // MonthlyIntervalMonthNumericUpDown
            // 
            resources.ApplyResources(this.MonthlyIntervalMonthNumericUpDown, "MonthlyIntervalMonthNumericUpDown");
            this.MonthlyIntervalMonthNumericUpDown.Maximum = new decimal(new int[]
            {
                12,
                0,
                0,
                0
            });
            this.MonthlyIntervalMonthNumericUpDown.Minimum = new decimal(new int[]
            {
                1,
                0,
                0,
                0
            });
            this.MonthlyIntervalMonthNumericUpDown.Name = "MonthlyIntervalMonthNumericUpDown";
            this.MonthlyIntervalMonthNumericUpDown.Value = new decimal(new int[]
            {
                1,
                0,
                0,
                0
            });
            this.MonthlyIntervalMonthNumericUpDown.ValueChanged +=
                new System.EventHandler(this.ValueChangedRefreshCron);
            this.MonthlyIntervalMonthNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Input_KeyUp);
            // 
            // EndMonthDateEdit
            // 
            resources.ApplyResources(this.EndMonthDateEdit, "EndMonthDateEdit");
            this.EndMonthDateEdit.Name = "EndMonthDateEdit";
            this.EndMonthDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
            {
                new DevExpress.XtraEditors.Controls.EditorButton(
                    ((DevExpress.XtraEditors.Controls.ButtonPredefines) (resources.GetObject(
                        "EndMonthDateEdit.Properties.Buttons"))))
            });
            this.EndMonthDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(
                new DevExpress.XtraEditors.Controls.EditorButton[]
                {
                    new DevExpress.XtraEditors.Controls.EditorButton(
                        ((DevExpress.XtraEditors.Controls.ButtonPredefines) (resources.GetObject(
                            "EndMonthDateEdit.Properties.CalendarTimeProperties.Buttons"))))
                });
            this.EndMonthDateEdit.Properties.DisplayFormat.FormatString = "MMMM";
            this.EndMonthDateEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.EndMonthDateEdit.Properties.EditFormat.FormatString = "MMMM";
            this.EndMonthDateEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.EndMonthDateEdit.Properties.Mask.EditMask =
                resources.GetString("EndMonthDateEdit.Properties.Mask.EditMask");
            this.EndMonthDateEdit.Properties.VistaCalendarInitialViewStyle =
                DevExpress.XtraEditors.VistaCalendarInitialViewStyle.YearView;
            this.EndMonthDateEdit.Properties.VistaCalendarViewStyle =
                DevExpress.XtraEditors.VistaCalendarViewStyle.YearView;
            this.EndMonthDateEdit.StyleController = this.MonthsLayoutControl;
            this.EndMonthDateEdit.EditValueChanged += new System.EventHandler(this.ValueChangedRefreshCron);
            // 
            // StartMonthDateEdit
            // 
            resources.ApplyResources(this.StartMonthDateEdit, "StartMonthDateEdit");
            this.StartMonthDateEdit.Name = "StartMonthDateEdit";
            this.StartMonthDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
            {
                new DevExpress.XtraEditors.Controls.EditorButton(
                    ((DevExpress.XtraEditors.Controls.ButtonPredefines) (resources.GetObject(
                        "StartMonthDateEdit.Properties.Buttons"))))
            });
            this.StartMonthDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(
                new DevExpress.XtraEditors.Controls.EditorButton[]
                {
                    new DevExpress.XtraEditors.Controls.EditorButton(
                        ((DevExpress.XtraEditors.Controls.ButtonPredefines) (resources.GetObject(
                            "StartMonthDateEdit.Properties.CalendarTimeProperties.Buttons"))))
                });
            this.StartMonthDateEdit.Properties.DisplayFormat.FormatString = "MMMM";
            this.StartMonthDateEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.StartMonthDateEdit.Properties.EditFormat.FormatString = "MMMM";
            this.StartMonthDateEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.StartMonthDateEdit.Properties.Mask.EditMask =
                resources.GetString("StartMonthDateEdit.Properties.Mask.EditMask");
            this.StartMonthDateEdit.Properties.VistaCalendarInitialViewStyle =
                DevExpress.XtraEditors.VistaCalendarInitialViewStyle.YearView;
            this.StartMonthDateEdit.Properties.VistaCalendarViewStyle =
                DevExpress.XtraEditors.VistaCalendarViewStyle.YearView;
            this.StartMonthDateEdit.StyleController = this.MonthsLayoutControl;
            this.StartMonthDateEdit.EditValueChanged += new System.EventHandler(this.ValueChangedRefreshCron);
            // 
            // MonthlyPeriodicityMonthComboBox
            // 
            resources.ApplyResources(this.MonthlyPeriodicityMonthComboBox, "MonthlyPeriodicityMonthComboBox");
            this.MonthlyPeriodicityMonthComboBox.Name = "MonthlyPeriodicityMonthComboBox";
            this.MonthlyPeriodicityMonthComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
            {
                new DevExpress.XtraEditors.Controls.EditorButton(
                    ((DevExpress.XtraEditors.Controls.ButtonPredefines) (resources.GetObject(
                        "MonthlyPeriodicityMonthComboBox.Properties.Buttons"))))
            });
            this.MonthlyPeriodicityMonthComboBox.StyleController = this.MonthsLayoutControl;
            this.MonthlyPeriodicityMonthComboBox.EditValueChanged += new System.EventHandler(this.ValueChangedRefreshCron);
            // 
            // layoutControlGroup9
            // 
            this.layoutControlGroup9.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup9.GroupBordersVisible = false;
            this.layoutControlGroup9.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[]
            {
                this.MonthlyPeriodicityItem,
                this.MonthlyIntervalItem,
                this.WeeklyPeriodicityItem,
                this.MonthLabel,
                this.emptySpaceItem6,
                this.MonthOptionalGroup
            });
            this.layoutControlGroup9.Name = "Root";
            this.layoutControlGroup9.Size = new System.Drawing.Size(532, 221);
            this.layoutControlGroup9.TextVisible = false;
            // 
            // MonthlyPeriodicityItem
            // 
            this.MonthlyPeriodicityItem.Control = this.MonthlyPeriodicityMonthComboBox;
            this.MonthlyPeriodicityItem.Location = new System.Drawing.Point(0, 0);
            this.MonthlyPeriodicityItem.MaxSize = new System.Drawing.Size(175, 30);
            this.MonthlyPeriodicityItem.MinSize = new System.Drawing.Size(138, 30);
            this.MonthlyPeriodicityItem.Name = "MonthlyPeriodicityItem";
            this.MonthlyPeriodicityItem.Size = new System.Drawing.Size(175, 30);
            this.MonthlyPeriodicityItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(this.MonthlyPeriodicityItem, "MonthlyPeriodicityItem");
            this.MonthlyPeriodicityItem.TextSize = new System.Drawing.Size(60, 13);
            // 
            // MonthlyIntervalItem
            // 
            this.MonthlyIntervalItem.Control = this.MonthlyIntervalMonthNumericUpDown;
            this.MonthlyIntervalItem.Location = new System.Drawing.Point(0, 30);
            this.MonthlyIntervalItem.MaxSize = new System.Drawing.Size(175, 30);
            this.MonthlyIntervalItem.MinSize = new System.Drawing.Size(175, 30);
            this.MonthlyIntervalItem.Name = "MonthlyIntervalItem";
            this.MonthlyIntervalItem.Size = new System.Drawing.Size(175, 30);
            this.MonthlyIntervalItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(this.MonthlyIntervalItem, "MonthlyIntervalItem");
            this.MonthlyIntervalItem.TextSize = new System.Drawing.Size(60, 13);
            // 
            // WeeklyPeriodicityItem
            // 
            this.WeeklyPeriodicityItem.Control = this.WeeklyPeriodicityMonthComboBox;
            resources.ApplyResources(this.WeeklyPeriodicityItem, "WeeklyPeriodicityItem");
            this.WeeklyPeriodicityItem.Location = new System.Drawing.Point(175, 0);
            this.WeeklyPeriodicityItem.MaxSize = new System.Drawing.Size(175, 30);
            this.WeeklyPeriodicityItem.MinSize = new System.Drawing.Size(175, 30);
            this.WeeklyPeriodicityItem.Name = "WeeklyPeriodicityItem";
            this.WeeklyPeriodicityItem.Size = new System.Drawing.Size(337, 30);
            this.WeeklyPeriodicityItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.WeeklyPeriodicityItem.TextSize = new System.Drawing.Size(60, 13);
            // 
            // MonthLabel
            // 
            this.MonthLabel.AllowHotTrack = false;
            this.MonthLabel.Location = new System.Drawing.Point(175, 30);
            this.MonthLabel.MaxSize = new System.Drawing.Size(175, 30);
            this.MonthLabel.MinSize = new System.Drawing.Size(175, 30);
            this.MonthLabel.Name = "MonthLabel";
            this.MonthLabel.Size = new System.Drawing.Size(337, 30);
            this.MonthLabel.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(this.MonthLabel, "MonthLabel");
            this.MonthLabel.TextSize = new System.Drawing.Size(60, 13);
            // 
            // emptySpaceItem6
            // 
            this.emptySpaceItem6.AllowHotTrack = false;
            this.emptySpaceItem6.Location = new System.Drawing.Point(0, 115);
            this.emptySpaceItem6.Name = "emptySpaceItem6";
            this.emptySpaceItem6.Size = new System.Drawing.Size(512, 86);
            this.emptySpaceItem6.TextSize = new System.Drawing.Size(0, 0);
            // 
            // MonthOptionalGroup
            // 
            this.MonthOptionalGroup.GroupStyle = DevExpress.Utils.GroupStyle.Light;
            this.MonthOptionalGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[]
            {
                this.StartMonthItem,
                this.EndMonthItem
            });
            this.MonthOptionalGroup.Location = new System.Drawing.Point(0, 60);
            this.MonthOptionalGroup.Name = "MonthOptionalGroup";
            this.MonthOptionalGroup.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.MonthOptionalGroup.Size = new System.Drawing.Size(512, 55);
            resources.ApplyResources(this.MonthOptionalGroup, "MonthOptionalGroup");
            // 
            // StartMonthItem
            // 
            this.StartMonthItem.Control = this.StartMonthDateEdit;
            this.StartMonthItem.Location = new System.Drawing.Point(0, 0);
            this.StartMonthItem.MaxSize = new System.Drawing.Size(175, 30);
            this.StartMonthItem.MinSize = new System.Drawing.Size(175, 30);
            this.StartMonthItem.Name = "StartMonthItem";
            this.StartMonthItem.Size = new System.Drawing.Size(175, 30);
            this.StartMonthItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(this.StartMonthItem, "StartMonthItem");
            this.StartMonthItem.TextSize = new System.Drawing.Size(60, 13);
            // 
            // EndMonthItem
            // 
            this.EndMonthItem.Control = this.EndMonthDateEdit;
            this.EndMonthItem.Location = new System.Drawing.Point(175, 0);
            this.EndMonthItem.MaxSize = new System.Drawing.Size(175, 30);
            this.EndMonthItem.MinSize = new System.Drawing.Size(175, 30);
            this.EndMonthItem.Name = "EndMonthItem";
            this.EndMonthItem.Size = new System.Drawing.Size(331, 30);
            this.EndMonthItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(this.EndMonthItem, "EndMonthItem");
            this.EndMonthItem.TextSize = new System.Drawing.Size(60, 13);
            // 
            // YearsXtraTabPage
            // 
            this.YearsXtraTabPage.Controls.Add(this.YearLayoutControl);
            this.YearsXtraTabPage.Name = "YearsXtraTabPage";
            resources.ApplyResources(this.YearsXtraTabPage, "YearsXtraTabPage");
            // 
            // YearLayoutControl
            // 
            this.YearLayoutControl.Controls.Add(this.EndYearDateEdit);
            this.YearLayoutControl.Controls.Add(this.WeeklyPeriodicityYearComboBox);
            this.YearLayoutControl.Controls.Add(this.MonthlyPeriodicityYearComboBox);
            this.YearLayoutControl.Controls.Add(this.YearRepeatNumericUpDown);
            this.YearLayoutControl.Controls.Add(this.MonthsOfYearComboBox);
            this.YearLayoutControl.Controls.Add(this.StartYearDateEdit);
            resources.ApplyResources(this.YearLayoutControl, "YearLayoutControl");
            this.YearLayoutControl.Name = "YearLayoutControl";
            this.YearLayoutControl.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize =
                new System.Drawing.Rectangle(1093, 525, 690, 500);
            this.YearLayoutControl.Root = this.layoutControlGroup6;
            // 
            // EndYearDateEdit
            // 
            resources.ApplyResources(this.EndYearDateEdit, "EndYearDateEdit");
            this.EndYearDateEdit.Name = "EndYearDateEdit";
            this.EndYearDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
            {
                new DevExpress.XtraEditors.Controls.EditorButton(
                    ((DevExpress.XtraEditors.Controls.ButtonPredefines) (resources.GetObject(
                        "EndYearDateEdit.Properties.Buttons"))))
            });
            this.EndYearDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(
                new DevExpress.XtraEditors.Controls.EditorButton[]
                {
                    new DevExpress.XtraEditors.Controls.EditorButton(
                        ((DevExpress.XtraEditors.Controls.ButtonPredefines) (resources.GetObject(
                            "EndYearDateEdit.Properties.CalendarTimeProperties.Buttons"))))
                });
            this.EndYearDateEdit.Properties.DisplayFormat.FormatString = "yyyy";
            this.EndYearDateEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.EndYearDateEdit.Properties.EditFormat.FormatString = "yyyy";
            this.EndYearDateEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.EndYearDateEdit.Properties.Mask.EditMask = resources.GetString("EndYearDateEdit.Properties.Mask.EditMask");
            this.EndYearDateEdit.Properties.VistaCalendarInitialViewStyle =
                DevExpress.XtraEditors.VistaCalendarInitialViewStyle.YearsGroupView;
            this.EndYearDateEdit.Properties.VistaCalendarViewStyle =
                DevExpress.XtraEditors.VistaCalendarViewStyle.YearsGroupView;
            this.EndYearDateEdit.StyleController = this.YearLayoutControl;
            this.EndYearDateEdit.EditValueChanged += new System.EventHandler(this.ValueChangedRefreshCron);
            // 
            // WeeklyPeriodicityYearComboBox
            // 
            resources.ApplyResources(this.WeeklyPeriodicityYearComboBox, "WeeklyPeriodicityYearComboBox");
            this.WeeklyPeriodicityYearComboBox.Name = "WeeklyPeriodicityYearComboBox";
            this.WeeklyPeriodicityYearComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
            {
                new DevExpress.XtraEditors.Controls.EditorButton(
                    ((DevExpress.XtraEditors.Controls.ButtonPredefines) (resources.GetObject(
                        "WeeklyPeriodicityYearComboBox.Properties.Buttons"))))
            });
            this.WeeklyPeriodicityYearComboBox.StyleController = this.YearLayoutControl;
            this.WeeklyPeriodicityYearComboBox.EditValueChanged += new System.EventHandler(this.ValueChangedRefreshCron);
            // 
            // MonthlyPeriodicityYearComboBox
            // 
            resources.ApplyResources(this.MonthlyPeriodicityYearComboBox, "MonthlyPeriodicityYearComboBox");
            this.MonthlyPeriodicityYearComboBox.Name = "MonthlyPeriodicityYearComboBox";
            this.MonthlyPeriodicityYearComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
            {
                new DevExpress.XtraEditors.Controls.EditorButton(
                    ((DevExpress.XtraEditors.Controls.ButtonPredefines) (resources.GetObject(
                        "MonthlyPeriodicityYearComboBox.Properties.Buttons"))))
            });
            this.MonthlyPeriodicityYearComboBox.StyleController = this.YearLayoutControl;
            this.MonthlyPeriodicityYearComboBox.EditValueChanged += new System.EventHandler(this.ValueChangedRefreshCron);
            // 
            // YearRepeatNumericUpDown
            // 
            resources.ApplyResources(this.YearRepeatNumericUpDown, "YearRepeatNumericUpDown");
            this.YearRepeatNumericUpDown.Minimum = new decimal(new int[]
            {
                1,
                0,
                0,
                0
            });
            this.YearRepeatNumericUpDown.Name = "YearRepeatNumericUpDown";
            this.YearRepeatNumericUpDown.Value = new decimal(new int[]
            {
                1,
                0,
                0,
                0
            });
            this.YearRepeatNumericUpDown.ValueChanged += new System.EventHandler(this.ValueChangedRefreshCron);
            this.YearRepeatNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Input_KeyUp);
            // 
            // MonthsOfYearComboBox
            // 
            resources.ApplyResources(this.MonthsOfYearComboBox, "MonthsOfYearComboBox");
            this.MonthsOfYearComboBox.Name = "MonthsOfYearComboBox";
            this.MonthsOfYearComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
            {
                new DevExpress.XtraEditors.Controls.EditorButton(
                    ((DevExpress.XtraEditors.Controls.ButtonPredefines) (resources.GetObject(
                        "MonthsOfYearComboBox.Properties.Buttons"))))
            });
            this.MonthsOfYearComboBox.StyleController = this.YearLayoutControl;
            this.MonthsOfYearComboBox.EditValueChanged += new System.EventHandler(this.ValueChangedRefreshCron);
            // 
            // StartYearDateEdit
            // 
            resources.ApplyResources(this.StartYearDateEdit, "StartYearDateEdit");
            this.StartYearDateEdit.Name = "StartYearDateEdit";
            this.StartYearDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
            {
                new DevExpress.XtraEditors.Controls.EditorButton(
                    ((DevExpress.XtraEditors.Controls.ButtonPredefines) (resources.GetObject(
                        "StartYearDateEdit.Properties.Buttons"))))
            });
            this.StartYearDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(
                new DevExpress.XtraEditors.Controls.EditorButton[]
                {
                    new DevExpress.XtraEditors.Controls.EditorButton(
                        ((DevExpress.XtraEditors.Controls.ButtonPredefines) (resources.GetObject(
                            "StartYearDateEdit.Properties.CalendarTimeProperties.Buttons"))))
                });
            this.StartYearDateEdit.Properties.DisplayFormat.FormatString = "yyyy";
            this.StartYearDateEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.StartYearDateEdit.Properties.EditFormat.FormatString = "yyyy";
            this.StartYearDateEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.StartYearDateEdit.Properties.Mask.EditMask =
                resources.GetString("StartYearDateEdit.Properties.Mask.EditMask");
            this.StartYearDateEdit.Properties.VistaCalendarInitialViewStyle =
                DevExpress.XtraEditors.VistaCalendarInitialViewStyle.YearsGroupView;
            this.StartYearDateEdit.Properties.VistaCalendarViewStyle =
                DevExpress.XtraEditors.VistaCalendarViewStyle.YearsGroupView;
            this.StartYearDateEdit.StyleController = this.YearLayoutControl;
            this.StartYearDateEdit.EditValueChanged += new System.EventHandler(this.ValueChangedRefreshCron);
            // 
            // layoutControlGroup6
            // 
            this.layoutControlGroup6.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup6.GroupBordersVisible = false;
            this.layoutControlGroup6.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[]
            {
                this.ThePeriodicityNumberItem,
                this.YearlyDayItem,
                this.RecurYearsItem,
                this.YearLabelItem,
                this.MultipleMonthItem,
                this.emptySpaceItem4,
                this.YearOptionalGroup
            });
            this.layoutControlGroup6.Name = "Root";
            this.layoutControlGroup6.Size = new System.Drawing.Size(532, 221);
            this.layoutControlGroup6.TextVisible = false;
            // 
            // ThePeriodicityNumberItem
            // 
            this.ThePeriodicityNumberItem.Control = this.MonthlyPeriodicityYearComboBox;
            this.ThePeriodicityNumberItem.Location = new System.Drawing.Point(0, 0);
            this.ThePeriodicityNumberItem.MaxSize = new System.Drawing.Size(233, 30);
            this.ThePeriodicityNumberItem.MinSize = new System.Drawing.Size(233, 30);
            this.ThePeriodicityNumberItem.Name = "ThePeriodicityNumberItem";
            this.ThePeriodicityNumberItem.Size = new System.Drawing.Size(233, 30);
            this.ThePeriodicityNumberItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(this.ThePeriodicityNumberItem, "ThePeriodicityNumberItem");
            this.ThePeriodicityNumberItem.TextSize = new System.Drawing.Size(94, 13);
            // 
            // YearlyDayItem
            // 
            this.YearlyDayItem.Control = this.WeeklyPeriodicityYearComboBox;
            this.YearlyDayItem.Location = new System.Drawing.Point(233, 0);
            this.YearlyDayItem.MaxSize = new System.Drawing.Size(233, 30);
            this.YearlyDayItem.MinSize = new System.Drawing.Size(233, 30);
            this.YearlyDayItem.Name = "YearlyDayItem";
            this.YearlyDayItem.Size = new System.Drawing.Size(279, 30);
            this.YearlyDayItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(this.YearlyDayItem, "YearlyDayItem");
            this.YearlyDayItem.TextSize = new System.Drawing.Size(94, 13);
            // 
            // RecurYearsItem
            // 
            this.RecurYearsItem.Control = this.YearRepeatNumericUpDown;
            this.RecurYearsItem.Location = new System.Drawing.Point(0, 30);
            this.RecurYearsItem.MaxSize = new System.Drawing.Size(233, 30);
            this.RecurYearsItem.MinSize = new System.Drawing.Size(233, 30);
            this.RecurYearsItem.Name = "RecurYearsItem";
            this.RecurYearsItem.Size = new System.Drawing.Size(233, 30);
            this.RecurYearsItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(this.RecurYearsItem, "RecurYearsItem");
            this.RecurYearsItem.TextSize = new System.Drawing.Size(94, 13);
            // 
            // YearLabelItem
            // 
            this.YearLabelItem.AllowHotTrack = false;
            this.YearLabelItem.Location = new System.Drawing.Point(233, 30);
            this.YearLabelItem.Name = "YearLabelItem";
            this.YearLabelItem.Size = new System.Drawing.Size(279, 30);
            resources.ApplyResources(this.YearLabelItem, "YearLabelItem");
            this.YearLabelItem.TextSize = new System.Drawing.Size(94, 13);
            // 
            // MultipleMonthItem
            // 
            this.MultipleMonthItem.Control = this.MonthsOfYearComboBox;
            this.MultipleMonthItem.Location = new System.Drawing.Point(0, 60);
            this.MultipleMonthItem.Name = "MultipleMonthItem";
            this.MultipleMonthItem.Size = new System.Drawing.Size(512, 24);
            resources.ApplyResources(this.MultipleMonthItem, "MultipleMonthItem");
            this.MultipleMonthItem.TextSize = new System.Drawing.Size(94, 13);
            // 
            // emptySpaceItem4
            // 
            this.emptySpaceItem4.AllowHotTrack = false;
            this.emptySpaceItem4.Location = new System.Drawing.Point(0, 139);
            this.emptySpaceItem4.Name = "emptySpaceItem4";
            this.emptySpaceItem4.Size = new System.Drawing.Size(512, 62);
            this.emptySpaceItem4.TextSize = new System.Drawing.Size(0, 0);
            // 
            // YearOptionalGroup
            // 
            this.YearOptionalGroup.GroupStyle = DevExpress.Utils.GroupStyle.Light;
            this.YearOptionalGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[]
            {
                this.StartYearItem,
                this.EndYearItem
            });
            this.YearOptionalGroup.Location = new System.Drawing.Point(0, 84);
            this.YearOptionalGroup.Name = "YearOptionalGroup";
            this.YearOptionalGroup.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.YearOptionalGroup.Size = new System.Drawing.Size(512, 55);
            resources.ApplyResources(this.YearOptionalGroup, "YearOptionalGroup");
            // 
            // StartYearItem
            // 
            this.StartYearItem.Control = this.StartYearDateEdit;
            this.StartYearItem.Location = new System.Drawing.Point(0, 0);
            this.StartYearItem.MaxSize = new System.Drawing.Size(233, 30);
            this.StartYearItem.MinSize = new System.Drawing.Size(233, 30);
            this.StartYearItem.Name = "StartYearItem";
            this.StartYearItem.Size = new System.Drawing.Size(233, 30);
            this.StartYearItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(this.StartYearItem, "StartYearItem");
            this.StartYearItem.TextSize = new System.Drawing.Size(94, 13);
            // 
            // EndYearItem
            // 
            this.EndYearItem.Control = this.EndYearDateEdit;
            this.EndYearItem.Location = new System.Drawing.Point(233, 0);
            this.EndYearItem.MaxSize = new System.Drawing.Size(233, 30);
            this.EndYearItem.MinSize = new System.Drawing.Size(233, 30);
            this.EndYearItem.Name = "EndYearItem";
            this.EndYearItem.OptionsTableLayoutItem.ColumnIndex = 1;
            this.EndYearItem.Size = new System.Drawing.Size(273, 30);
            this.EndYearItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(this.EndYearItem, "EndYearItem");
            this.EndYearItem.TextSize = new System.Drawing.Size(94, 13);
            // 
            // OnceXtraTabPage
            // 
            this.OnceXtraTabPage.Controls.Add(this.OnceLayoutControl);
            resources.ApplyResources(this.OnceXtraTabPage, "OnceXtraTabPage");
            this.OnceXtraTabPage.Name = "OnceXtraTabPage";
            // 
            // OnceLayoutControl
            // 
            this.OnceLayoutControl.Controls.Add(this.OnceDateEdit);
            resources.ApplyResources(this.OnceLayoutControl, "OnceLayoutControl");
            this.OnceLayoutControl.Name = "OnceLayoutControl";
            this.OnceLayoutControl.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize =
                new System.Drawing.Rectangle(1021, 13, 812, 500);
            this.OnceLayoutControl.Root = this.layoutControlGroup7;
            // 
            // OnceDateEdit
            // 
            resources.ApplyResources(this.OnceDateEdit, "OnceDateEdit");
            this.OnceDateEdit.Name = "OnceDateEdit";
            this.OnceDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
            {
                new DevExpress.XtraEditors.Controls.EditorButton(
                    ((DevExpress.XtraEditors.Controls.ButtonPredefines) (resources.GetObject(
                        "OnceDateEdit.Properties.Buttons"))))
            });
            this.OnceDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(
                new DevExpress.XtraEditors.Controls.EditorButton[]
                {
                    new DevExpress.XtraEditors.Controls.EditorButton(
                        ((DevExpress.XtraEditors.Controls.ButtonPredefines) (resources.GetObject(
                            "OnceDateEdit.Properties.CalendarTimeProperties.Buttons"))))
                });
            this.OnceDateEdit.StyleController = this.OnceLayoutControl;
            this.OnceDateEdit.EditValueChanged += new System.EventHandler(this.ValueChangedRefreshCron);
            // 
            // layoutControlGroup7
            // 
            this.layoutControlGroup7.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup7.GroupBordersVisible = false;
            this.layoutControlGroup7.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[]
            {
                this.Once,
                this.emptySpaceItem5,
                this.emptySpaceItem8
            });
            this.layoutControlGroup7.Name = "Root";
            this.layoutControlGroup7.Size = new System.Drawing.Size(532, 221);
            this.layoutControlGroup7.TextVisible = false;
            // 
            // Once
            // 
            this.Once.Control = this.OnceDateEdit;
            this.Once.Location = new System.Drawing.Point(0, 0);
            this.Once.Name = "Once";
            this.Once.Size = new System.Drawing.Size(156, 24);
            resources.ApplyResources(this.Once, "Once");
            this.Once.TextSize = new System.Drawing.Size(23, 13);
            // 
            // emptySpaceItem5
            // 
            this.emptySpaceItem5.AllowHotTrack = false;
            this.emptySpaceItem5.Location = new System.Drawing.Point(0, 24);
            this.emptySpaceItem5.Name = "emptySpaceItem5";
            this.emptySpaceItem5.Size = new System.Drawing.Size(512, 177);
            this.emptySpaceItem5.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem8
            // 
            this.emptySpaceItem8.AllowHotTrack = false;
            this.emptySpaceItem8.Location = new System.Drawing.Point(156, 0);
            this.emptySpaceItem8.Name = "emptySpaceItem8";
            this.emptySpaceItem8.Size = new System.Drawing.Size(356, 24);
            this.emptySpaceItem8.TextSize = new System.Drawing.Size(0, 0);
            // 
            // DisplayPanel
            // 
            this.DisplayPanel.Controls.Add(this.DisplayLayoutControl);
            resources.ApplyResources(this.DisplayPanel, "DisplayPanel");
            this.DisplayPanel.Name = "DisplayPanel";
            // 
            // DisplayLayoutControl
            // 
            resources.ApplyResources(this.DisplayLayoutControl, "DisplayLayoutControl");
            this.DisplayLayoutControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this.DisplayLayoutControl.Controls.Add(this.HumanReadableRichEdit);
            this.DisplayLayoutControl.Controls.Add(this.ResetButton);
            this.DisplayLayoutControl.Controls.Add(this.ClearButton);
            this.DisplayLayoutControl.Controls.Add(this.SaveButton);
            this.DisplayLayoutControl.Controls.Add(this.OutputTextBox);
            this.DisplayLayoutControl.Controls.Add(this.InputTextEdit);
            this.DisplayLayoutControl.Name = "DisplayLayoutControl";
            this.DisplayLayoutControl.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize =
                new System.Drawing.Rectangle(1148, 128, 650, 400);
            this.DisplayLayoutControl.Root = this.Root;
            // 
            // HumanReadableRichEdit
            // 
            this.HumanReadableRichEdit.ActiveViewType = DevExpress.XtraRichEdit.RichEditViewType.Simple;
            this.HumanReadableRichEdit.Appearance.Text.Font =
                ((System.Drawing.Font) (resources.GetObject("HumanReadableRichEdit.Appearance.Text.Font")));
            this.HumanReadableRichEdit.Appearance.Text.Options.UseFont = true;
            this.HumanReadableRichEdit.LayoutUnit = DevExpress.XtraRichEdit.DocumentLayoutUnit.Pixel;
            resources.ApplyResources(this.HumanReadableRichEdit, "HumanReadableRichEdit");
            this.HumanReadableRichEdit.Name = "HumanReadableRichEdit";
            this.HumanReadableRichEdit.Options.HorizontalScrollbar.Visibility =
                DevExpress.XtraRichEdit.RichEditScrollbarVisibility.Hidden;
            this.HumanReadableRichEdit.Options.VerticalScrollbar.Visibility =
                DevExpress.XtraRichEdit.RichEditScrollbarVisibility.Hidden;
            this.HumanReadableRichEdit.ReadOnly = true;
            this.HumanReadableRichEdit.Unit = DevExpress.Office.DocumentUnit.Millimeter;
            // 
            // ResetButton
            // 
            resources.ApplyResources(this.ResetButton, "ResetButton");
            this.ResetButton.Name = "ResetButton";
            this.ResetButton.StyleController = this.DisplayLayoutControl;
            this.ResetButton.Click += new System.EventHandler(this.ResetButton_Click);
            // 
            // ClearButton
            // 
            resources.ApplyResources(this.ClearButton, "ClearButton");
            this.ClearButton.Name = "ClearButton";
            this.ClearButton.StyleController = this.DisplayLayoutControl;
            this.ClearButton.Click += new System.EventHandler(this.ClearButton_Click);
            // 
            // SaveButton
            // 
            this.SaveButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.SaveButton, "SaveButton");
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.StyleController = this.DisplayLayoutControl;
            // 
            // OutputTextBox
            // 
            this.OutputTextBox.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.OutputTextBox, "OutputTextBox");
            this.OutputTextBox.Name = "OutputTextBox";
            this.OutputTextBox.Pasted += new System.EventHandler<DevExpressClipboardEventArgs>(this.OutputTextBox_Pasted);
            this.OutputTextBox.TextChanged += new System.EventHandler(this.OutputTextBox_TextChanged);
            this.OutputTextBox.Leave += new System.EventHandler(this.OutputTextBox_Leave);
            // 
            // InputTextEdit
            // 
            resources.ApplyResources(this.InputTextEdit, "InputTextEdit");
            this.InputTextEdit.Name = "InputTextEdit";
            this.InputTextEdit.Properties.Appearance.BackColor = System.Drawing.Color.Gainsboro;
            this.InputTextEdit.Properties.Appearance.Options.UseBackColor = true;
            this.InputTextEdit.Properties.ReadOnly = true;
            this.InputTextEdit.Properties.UseReadOnlyAppearance = false;
            this.InputTextEdit.StyleController = this.DisplayLayoutControl;
            this.InputTextEdit.Enter += new System.EventHandler(this.InputTextEdit_Enter);
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[]
            {
                this.InputItem,
                this.ResetItem,
                this.HumanReadableItem,
                this.OutputItem,
                this.ClearItem,
                this.SaveItem
            });
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(530, 141);
            this.Root.TextVisible = false;
            // 
            // InputItem
            // 
            this.InputItem.Control = this.InputTextEdit;
            this.InputItem.Location = new System.Drawing.Point(0, 89);
            this.InputItem.MaxSize = new System.Drawing.Size(0, 32);
            this.InputItem.MinSize = new System.Drawing.Size(1, 32);
            this.InputItem.Name = "InputItem";
            this.InputItem.Size = new System.Drawing.Size(434, 32);
            this.InputItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(this.InputItem, "InputItem");
            this.InputItem.TextSize = new System.Drawing.Size(79, 13);
            // 
            // ResetItem
            // 
            this.ResetItem.Control = this.ResetButton;
            this.ResetItem.Location = new System.Drawing.Point(434, 88);
            this.ResetItem.MaxSize = new System.Drawing.Size(76, 31);
            this.ResetItem.MinSize = new System.Drawing.Size(76, 31);
            this.ResetItem.Name = "ResetItem";
            this.ResetItem.OptionsTableLayoutItem.ColumnIndex = 1;
            this.ResetItem.OptionsTableLayoutItem.RowIndex = 2;
            this.ResetItem.Size = new System.Drawing.Size(76, 33);
            this.ResetItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.ResetItem.TextSize = new System.Drawing.Size(0, 0);
            this.ResetItem.TextVisible = false;
            // 
            // HumanReadableItem
            // 
            this.HumanReadableItem.Control = this.HumanReadableRichEdit;
            this.HumanReadableItem.Location = new System.Drawing.Point(0, 0);
            this.HumanReadableItem.Name = "HumanReadableItem";
            this.HumanReadableItem.Size = new System.Drawing.Size(434, 57);
            resources.ApplyResources(this.HumanReadableItem, "HumanReadableItem");
            this.HumanReadableItem.TextSize = new System.Drawing.Size(79, 13);
            // 
            // OutputItem
            // 
            this.OutputItem.Control = this.OutputTextBox;
            this.OutputItem.Location = new System.Drawing.Point(0, 57);
            this.OutputItem.MaxSize = new System.Drawing.Size(0, 32);
            this.OutputItem.MinSize = new System.Drawing.Size(1, 32);
            this.OutputItem.Name = "OutputItem";
            this.OutputItem.OptionsTableLayoutItem.ColumnIndex = 1;
            this.OutputItem.Size = new System.Drawing.Size(434, 32);
            this.OutputItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(this.OutputItem, "OutputItem");
            this.OutputItem.TextSize = new System.Drawing.Size(79, 13);
            // 
            // ClearItem
            // 
            this.ClearItem.Control = this.ClearButton;
            this.ClearItem.Location = new System.Drawing.Point(434, 57);
            this.ClearItem.MaxSize = new System.Drawing.Size(76, 31);
            this.ClearItem.MinSize = new System.Drawing.Size(76, 31);
            this.ClearItem.Name = "ClearItem";
            this.ClearItem.OptionsTableLayoutItem.RowIndex = 2;
            this.ClearItem.Size = new System.Drawing.Size(76, 31);
            this.ClearItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.ClearItem.TextSize = new System.Drawing.Size(0, 0);
            this.ClearItem.TextVisible = false;
            // 
            // SaveItem
            // 
            this.SaveItem.Control = this.SaveButton;
            this.SaveItem.Location = new System.Drawing.Point(434, 0);
            this.SaveItem.MaxSize = new System.Drawing.Size(76, 0);
            this.SaveItem.MinSize = new System.Drawing.Size(76, 31);
            this.SaveItem.Name = "SaveItem";
            this.SaveItem.OptionsTableLayoutItem.ColumnIndex = 1;
            this.SaveItem.OptionsTableLayoutItem.RowIndex = 1;
            this.SaveItem.Size = new System.Drawing.Size(76, 57);
            this.SaveItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.SaveItem.TextSize = new System.Drawing.Size(0, 0);
            this.SaveItem.TextVisible = false;
            // 
            // TimeStampLayoutControl
            // 
            this.TimeStampLayoutControl.Controls.Add(this.ToCheckEdit);
            this.TimeStampLayoutControl.Controls.Add(this.ToTimeStampTimeEdit);
            this.TimeStampLayoutControl.Controls.Add(this.FromTimeStampTimeEdit);
            resources.ApplyResources(this.TimeStampLayoutControl, "TimeStampLayoutControl");
            this.TimeStampLayoutControl.Name = "TimeStampLayoutControl";
            this.TimeStampLayoutControl.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize =
                new System.Drawing.Rectangle(1108, 0, 812, 500);
            this.TimeStampLayoutControl.Root = this.layoutControlGroup8;
            // 
            // ToCheckEdit
            // 
            resources.ApplyResources(this.ToCheckEdit, "ToCheckEdit");
            this.ToCheckEdit.Name = "ToCheckEdit";
            this.ToCheckEdit.Properties.Caption = resources.GetString("ToCheckEdit.Properties.Caption");
            this.ToCheckEdit.StyleController = this.TimeStampLayoutControl;
            this.ToCheckEdit.CheckedChanged += new System.EventHandler(this.ToCheckEdit_CheckedChanged);
            // 
            // ToTimeStampTimeEdit
            // 
            resources.ApplyResources(this.ToTimeStampTimeEdit, "ToTimeStampTimeEdit");
            this.ToTimeStampTimeEdit.Name = "ToTimeStampTimeEdit";
            this.ToTimeStampTimeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
            {
                new DevExpress.XtraEditors.Controls.EditorButton(
                    ((DevExpress.XtraEditors.Controls.ButtonPredefines) (resources.GetObject(
                        "ToTimeStampTimeEdit.Properties.Buttons"))))
            });
            this.ToTimeStampTimeEdit.StyleController = this.TimeStampLayoutControl;
            this.ToTimeStampTimeEdit.EditValueChanged += new System.EventHandler(this.ValueChangedRefreshCron);
            // 
            // FromTimeStampTimeEdit
            // 
            resources.ApplyResources(this.FromTimeStampTimeEdit, "FromTimeStampTimeEdit");
            this.FromTimeStampTimeEdit.Name = "FromTimeStampTimeEdit";
            this.FromTimeStampTimeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
            {
                new DevExpress.XtraEditors.Controls.EditorButton(
                    ((DevExpress.XtraEditors.Controls.ButtonPredefines) (resources.GetObject(
                        "FromTimeStampTimeEdit.Properties.Buttons"))))
            });
            this.FromTimeStampTimeEdit.StyleController = this.TimeStampLayoutControl;
            this.FromTimeStampTimeEdit.EditValueChanged += new System.EventHandler(this.ValueChangedRefreshCron);
            // 
            // layoutControlGroup8
            // 
            this.layoutControlGroup8.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup8.GroupBordersVisible = false;
            this.layoutControlGroup8.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[]
            {
                this.TimeStampFromItem,
                this.TimeStampToItem,
                this.ToCheckItem
            });
            this.layoutControlGroup8.Name = "Root";
            this.layoutControlGroup8.Size = new System.Drawing.Size(534, 49);
            this.layoutControlGroup8.TextVisible = false;
            // 
            // TimeStampFromItem
            // 
            this.TimeStampFromItem.Control = this.FromTimeStampTimeEdit;
            this.TimeStampFromItem.Location = new System.Drawing.Point(0, 0);
            this.TimeStampFromItem.Name = "TimeStampFromItem";
            this.TimeStampFromItem.Size = new System.Drawing.Size(285, 29);
            resources.ApplyResources(this.TimeStampFromItem, "TimeStampFromItem");
            this.TimeStampFromItem.TextSize = new System.Drawing.Size(64, 13);
            // 
            // TimeStampToItem
            // 
            this.TimeStampToItem.Control = this.ToTimeStampTimeEdit;
            this.TimeStampToItem.Location = new System.Drawing.Point(319, 0);
            this.TimeStampToItem.Name = "TimeStampToItem";
            this.TimeStampToItem.Size = new System.Drawing.Size(195, 29);
            this.TimeStampToItem.TextSize = new System.Drawing.Size(0, 0);
            this.TimeStampToItem.TextVisible = false;
            // 
            // ToCheckItem
            // 
            this.ToCheckItem.Control = this.ToCheckEdit;
            this.ToCheckItem.Location = new System.Drawing.Point(285, 0);
            this.ToCheckItem.Name = "ToCheckItem";
            this.ToCheckItem.Size = new System.Drawing.Size(34, 29);
            this.ToCheckItem.TextSize = new System.Drawing.Size(0, 0);
            this.ToCheckItem.TextVisible = false;
            // 
            // CronEditor
            // 
            this.AcceptButton = this.SaveButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CausesValidation = false;
            this.Controls.Add(this.FrequenceTabControl);
            this.Controls.Add(this.DisplayPanel);
            this.Controls.Add(this.TimeStampLayoutControl);
            this.Name = "CronEditor";
            ((System.ComponentModel.ISupportInitialize)(this.FrequenceTabControl)).EndInit();
            this.FrequenceTabControl.ResumeLayout(false);
            this.MinutesXtraTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.MinuteLayoutControl)).EndInit();
            this.MinuteLayoutControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.MinutesNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.IntervalMinutes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MinuteLabel)).EndInit();
            this.HoursXtraTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.HourLayoutControl)).EndInit();
            this.HourLayoutControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.HoursNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.IntervalHours)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.HourLabel)).EndInit();
            this.DaysXtraTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DayLayoutControl)).EndInit();
            this.DayLayoutControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.EndDayDateEdit.Properties.CalendarTimeProperties))
                .EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndDayDateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartDayDateEdit.Properties.CalendarTimeProperties))
                .EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartDayDateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DaysNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.IntervalDays)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DayOptionalGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DayStartItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DayEndItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DayLabel)).EndInit();
            this.WeeksXtraTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.WeeksCheckedListBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WeekCheckedListBoxItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem10)).EndInit();
            this.MonthsXtraTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.MonthsLayoutControl)).EndInit();
            this.MonthsLayoutControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.WeeklyPeriodicityMonthComboBox.Properties))
                .EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonthlyIntervalMonthNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndMonthDateEdit.Properties.CalendarTimeProperties))
                .EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndMonthDateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartMonthDateEdit.Properties.CalendarTimeProperties))
                .EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartMonthDateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonthlyPeriodicityMonthComboBox.Properties))
                .EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonthlyPeriodicityItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonthlyIntervalItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WeeklyPeriodicityItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonthLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonthOptionalGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartMonthItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndMonthItem)).EndInit();
            this.YearsXtraTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.YearLayoutControl)).EndInit();
            this.YearLayoutControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.EndYearDateEdit.Properties.CalendarTimeProperties))
                .EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndYearDateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WeeklyPeriodicityYearComboBox.Properties))
                .EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonthlyPeriodicityYearComboBox.Properties))
                .EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.YearRepeatNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonthsOfYearComboBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartYearDateEdit.Properties.CalendarTimeProperties))
                .EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartYearDateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ThePeriodicityNumberItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.YearlyDayItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RecurYearsItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.YearLabelItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MultipleMonthItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.YearOptionalGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartYearItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndYearItem)).EndInit();
            this.OnceXtraTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OnceLayoutControl)).EndInit();
            this.OnceLayoutControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OnceDateEdit.Properties.CalendarTimeProperties))
                .EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OnceDateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Once)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DisplayPanel)).EndInit();
            this.DisplayPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DisplayLayoutControl)).EndInit();
            this.DisplayLayoutControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.InputTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.InputItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ResetItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.HumanReadableItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OutputItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClearItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SaveItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TimeStampLayoutControl)).EndInit();
            this.TimeStampLayoutControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ToCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ToTimeStampTimeEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FromTimeStampTimeEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TimeStampFromItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TimeStampToItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ToCheckItem)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// The selected page decides which CreateCronFrom builder CreateCronPiece runs.
        /// </summary>
        private DevExpress.XtraTab.XtraTabControl FrequenceTabControl;
        private DevExpress.XtraTab.XtraTabPage MinutesXtraTabPage;
        private DevExpress.XtraTab.XtraTabPage HoursXtraTabPage;
        private DevExpress.XtraTab.XtraTabPage DaysXtraTabPage;
        private DevExpress.XtraTab.XtraTabPage WeeksXtraTabPage;
        private DevExpress.XtraTab.XtraTabPage MonthsXtraTabPage;
        private DevExpress.XtraTab.XtraTabPage YearsXtraTabPage;
        private DevExpress.XtraEditors.PanelControl DisplayPanel;
        private DevExpress.XtraLayout.LayoutControl DisplayLayoutControl;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        /// <summary>
        /// Shows the built expression and accepts typed or pasted ones; its Pasted event hands over
        /// the clipboard text.
        /// </summary>
        private ClipboardTextEdit OutputTextBox;
        /// <summary>
        /// Read-only; holds the expression the form opened with, for ResetButton_Click.
        /// </summary>
        private DevExpress.XtraEditors.TextEdit InputTextEdit;
        private DevExpress.XtraLayout.LayoutControlItem InputItem;
        private DevExpress.XtraLayout.LayoutControlItem OutputItem;
        private DevExpress.XtraEditors.SimpleButton ResetButton;
        private DevExpress.XtraEditors.SimpleButton ClearButton;
        private DevExpress.XtraEditors.SimpleButton SaveButton;
        private DevExpress.XtraLayout.LayoutControlItem SaveItem;
        private DevExpress.XtraLayout.LayoutControlItem ClearItem;
        private DevExpress.XtraLayout.LayoutControlItem ResetItem;
        private DevExpress.XtraLayout.LayoutControl MinuteLayoutControl;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private System.Windows.Forms.NumericUpDown MinutesNumericUpDown;
        private DevExpress.XtraLayout.LayoutControlItem IntervalMinutes;
        private DevExpress.XtraLayout.LayoutControl HourLayoutControl;
        private System.Windows.Forms.NumericUpDown HoursNumericUpDown;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup2;
        private DevExpress.XtraLayout.LayoutControlItem IntervalHours;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private DevExpress.XtraLayout.LayoutControl DayLayoutControl;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup3;
        private System.Windows.Forms.NumericUpDown DaysNumericUpDown;
        private DevExpress.XtraLayout.LayoutControlItem IntervalDays;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem3;
        private DevExpress.XtraLayout.LayoutControl YearLayoutControl;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup6;
        private DevExpress.XtraTab.XtraTabPage OnceXtraTabPage;
        private DevExpress.XtraLayout.LayoutControl OnceLayoutControl;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup7;
        private DevExpress.XtraEditors.DateEdit OnceDateEdit;
        private DevExpress.XtraLayout.LayoutControlItem Once;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem5;
        private DevExpress.XtraEditors.DateEdit StartYearDateEdit;
        private DevExpress.XtraLayout.LayoutControlItem StartYearItem;
        /// <summary>
        /// Checked months for the Years tab; each item holds a month number.
        /// </summary>
        private DevExpress.XtraEditors.CheckedComboBoxEdit MonthsOfYearComboBox;
        private DevExpress.XtraLayout.LayoutControlItem MultipleMonthItem;
        private System.Windows.Forms.NumericUpDown YearRepeatNumericUpDown;
        private DevExpress.XtraLayout.LayoutControlItem RecurYearsItem;
        private DevExpress.XtraLayout.SimpleLabelItem YearLabelItem;
        private DevExpress.XtraEditors.ComboBoxEdit WeeklyPeriodicityYearComboBox;
        private DevExpress.XtraEditors.ComboBoxEdit MonthlyPeriodicityYearComboBox;
        private DevExpress.XtraLayout.LayoutControlItem ThePeriodicityNumberItem;
        private DevExpress.XtraLayout.LayoutControlItem YearlyDayItem;
        private DevExpress.XtraEditors.ComboBoxEdit MonthlyPeriodicityMonthComboBox;
        private DevExpress.XtraEditors.ComboBoxEdit WeeklyPeriodicityMonthComboBox;
        private System.Windows.Forms.NumericUpDown MonthlyIntervalMonthNumericUpDown;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem8;
        /// <summary>
        /// Days for the Weeks tab; each item holds a DayOfWeekPeriodicity as an int.
        /// </summary>
        private DevExpress.XtraEditors.CheckedListBoxControl WeeksCheckedListBox;
        private DevExpress.XtraLayout.LayoutControl TimeStampLayoutControl;
        /// <summary>
        /// When checked, turns the time fields into from-to ranges and enables the To time.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit ToCheckEdit;
        private DevExpress.XtraEditors.TimeEdit ToTimeStampTimeEdit;
        /// <summary>
        /// Supplies seconds, minutes and hours on most tabs. The Minutes tab reads only its
        /// seconds, and the Hours tab reads its seconds and minutes.
        /// </summary>
        private DevExpress.XtraEditors.TimeEdit FromTimeStampTimeEdit;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup8;
        private DevExpress.XtraLayout.LayoutControlItem TimeStampFromItem;
        private DevExpress.XtraLayout.LayoutControlItem TimeStampToItem;
        private DevExpress.XtraLayout.LayoutControlItem ToCheckItem;
        private DevExpress.XtraEditors.DateEdit EndMonthDateEdit;
        private DevExpress.XtraEditors.DateEdit StartMonthDateEdit;
        private DevExpress.XtraEditors.DateEdit EndYearDateEdit;
        private DevExpress.XtraLayout.LayoutControlItem EndYearItem;
        private DevExpress.XtraEditors.DateEdit EndDayDateEdit;
        private DevExpress.XtraEditors.DateEdit StartDayDateEdit;
        private DevExpress.XtraLayout.LayoutControlItem DayStartItem;
        private DevExpress.XtraLayout.LayoutControlItem DayEndItem;
        private DevExpress.XtraLayout.LayoutControl MonthsLayoutControl;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup9;
        private DevExpress.XtraLayout.LayoutControlItem StartMonthItem;
        private DevExpress.XtraLayout.LayoutControlItem EndMonthItem;
        private DevExpress.XtraLayout.LayoutControlItem MonthlyPeriodicityItem;
        private DevExpress.XtraLayout.LayoutControlItem MonthlyIntervalItem;
        private DevExpress.XtraLayout.LayoutControlItem WeeklyPeriodicityItem;
        private DevExpress.XtraLayout.SimpleLabelItem MonthLabel;
        private DevExpress.XtraRichEdit.RichEditControl HumanReadableRichEdit;
        private DevExpress.XtraLayout.LayoutControlItem HumanReadableItem;
        private DevExpress.XtraLayout.LayoutControlGroup DayOptionalGroup;
        private DevExpress.XtraLayout.LayoutControlGroup MonthOptionalGroup;
        private DevExpress.XtraLayout.LayoutControlGroup YearOptionalGroup;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem7;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem6;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem4;
        private DevExpress.XtraLayout.SimpleLabelItem MinuteLabel;
        private DevExpress.XtraLayout.SimpleLabelItem HourLabel;
        private DevExpress.XtraLayout.SimpleLabelItem DayLabel;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup4;
        private DevExpress.XtraLayout.LayoutControlItem WeekCheckedListBoxItem;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem9;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem10;
    }
}

/*
 * Checks the FennoTra UI library in four areas. CronUtility validates, describes and classifies
 * six- or seven-field cron text, and CronParser splits that text into a cron object. CronEditor, a
 * form, opens on the tab that matches an expression and rebuilds the expression as its controls
 * change. DynamicForm<T> renders controls for attributed properties and reads them back into a T.
 * The grid, lookup and progress helpers shape a grid view, format display text and disable input
 * around an action. The editor tests find controls by name and call private handlers by
 * reflection, so those names are part of what is checked.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using FennoTra;
using FennoTra.Cron;
using FennoTra.DynamicForm;
using Xunit;

namespace FensaRex.Tests
{
    public class FennoTraCronTests
    {
        /// <summary>
        /// Each row is expected to yield exactly one code. "* * * *" has only four fields. "0 0 12
        /// * * MON" fills both the day-of-month and the weekday field. An hour of 25 gives
        /// UnknownError rather than a specific code. Weekday numbers 6 and 7 both pass.
        /// </summary>
        [Theory]
        [InlineData("", CronResult.MissingCron)]
        [InlineData("* * * *", CronResult.NumberOfElementsNotInRange)]
        [InlineData("x y z q r s", CronResult.WrongFormat)]
        [InlineData("0 0 12 * * MON", CronResult.OnlyDayInMonthOrWeek)]
        [InlineData("0 0 12 ? * MON#6", CronResult.TooLargeWeekOffset)]
        [InlineData("0 0 25 * * ?", CronResult.UnknownError)]
        [InlineData("0 0 12 * * ?", CronResult.CronOk)]
        [InlineData("0 0 12 ? * 6", CronResult.CronOk)]
        [InlineData("0 0 12 ? * 7", CronResult.CronOk)]
        public void CronStringValid_GivesTheProblem(string cron, CronResult expected)
        {
            Assert.Equal(expected, CronUtility.CronStringValid(cron));
        }

        [Theory]
        [InlineData("en-US", "0 */15 * * * ? *", "Every 15 minutes")]
        [InlineData("da-DK", "0 0 8 ? * MON-FRI", "Kl. 08:00, mandag til fredag")]
        public void GetDescription_DescribesValidExpressions(string culture, string cron, string expected)
        {
            // The description follows the thread's current culture, so the same kind of expression
            // comes out in English or Danish.
            var result = WithCulture(culture, () => CronUtility.GetDescription(cron));
            Assert.Equal(CronResult.CronOk, result.ResponseCode);
            Assert.Equal(expected, result.HumanReadable);
        }

        [Theory]
        [InlineData(null, CronResult.MissingCron, "Manglende CRON formel.")]
        [InlineData("0 0 12 * * MON", CronResult.OnlyDayInMonthOrWeek, "CRON formlen kan ikke bestå af både Månedsdage og Ugedage. Én af disse elementer skal være sat som '?'.")]
        [InlineData("0 0 12 ? * MON#6", CronResult.TooLargeWeekOffset, "Nummeret på ugedagen er for stort. Der kan maksimum være 5 af en given dag i måneden.")]
        public void GetDescription_GivesTheMessageForInvalidExpressions(string cron, CronResult code, string message)
        {
            // Run without setting a culture; a null expression gives MissingCron, just as "" does
            // in the first theory.
            var result = CronUtility.GetDescription(cron);
            Assert.Equal(code, result.ResponseCode);
            Assert.Equal(message, result.HumanReadable);
        }

        [Theory]
        [InlineData("0 */5 * * * ? *", CronType.Minutes)]
        [InlineData("0 0 */2 * * ? *", CronType.Hours)]
        [InlineData("0 0 8 */3 * ? *", CronType.Daily)]
        [InlineData("0 0 8 ? * MON,WED *", CronType.Weekly)]
        [InlineData("0 0 8 ? */2 MON#2 *", CronType.Monthly)]
        [InlineData("0 0 8 1 6,12 ? */1", CronType.Yearly)]
        [InlineData("0 30 9 24 12 ? 2030", CronType.Once)]
        [InlineData("no cron", null)]
        public void GetTypeFromCron_GivesTheKind(string cron, CronType? expected)
        {
            Assert.Equal(expected, CronUtility.GetTypeFromCron(cron));
        }

        [Fact]
        public void GetCronObjectFromString_ReadsTimesAndDays()
        {
            // Trace: "8-17" gives From 08:15, using the minute 15, and a To hour of 17. "5-20/3"
            // gives repeat 3, from day 5 to day 20.
            var daily = CronParser.GetCronObjectFromString("0 15 8-17 5-20/3 * ? *");
            Assert.Equal(new TimeSpan(8, 15, 0), daily.TimeStampFrom.TimeOfDay);
            Assert.Equal(17, daily.TimeStampTo?.Hour);
            Assert.Equal(("3", "5", "20"), (daily.RepeatingDay, daily.DayFrom, daily.DayTo));

            var weekly = CronParser.GetCronObjectFromString("0 0 8 ? * MON,WED *");
            Assert.Equal(new[] { DayOfWeekPeriodicity.Monday, DayOfWeekPeriodicity.Wednesday }, weekly.DayOfWeeks.ToArray());

            var monthly = CronParser.GetCronObjectFromString("0 0 8 ? */2 MON#2 *");
            Assert.Equal(("2", DayOfMonthPeriodicity.Second), (monthly.RepeatingMonth, monthly.DayOfMonth));
            Assert.Equal(new[] { DayOfWeekPeriodicity.Monday }, monthly.DayOfWeeks.ToArray());

            // "6L" is the last Friday: the field counts Sunday as 1.
            var lastFriday = CronParser.GetCronObjectFromString("0 0 8 ? */1 6L *");
            Assert.Equal(new[] { DayOfWeekPeriodicity.Friday }, lastFriday.DayOfWeeks.ToArray());
            Assert.Equal(DayOfMonthPeriodicity.Last, lastFriday.DayOfMonth);

            // The month list is kept as text "1,6". "2025-2030/2" splits into step, first year and
            // last year. "MON-FRI" expands to five weekdays.
            var yearly = CronParser.GetCronObjectFromString("0 0 8 ? 1,6 MON-FRI 2025-2030/2");
            Assert.Equal(("1,6", "2", "2025", "2030"), (yearly.RepeatingMonth, yearly.YearPeriodicity, yearly.YearFrom, yearly.YearTo));
            Assert.Equal(5, yearly.DayOfWeeks.Count());

            // For a Once expression the date is built from the day, month and year fields: 24, 12
            // and 2030.
            var once = CronParser.GetCronObjectFromString("0 30 9 24 12 ? 2030");
            Assert.Equal(new DateTime(2030, 12, 24), once.Date);
        }

        [Fact]
        public void GetCronObjectFromString_KeepsFixedPartsOfTimesAndDates()
        {
            // A minute range under a fixed hour becomes a time span: "0-30" at hour 9 gives 09:00
            // to 09:30.
            var range = CronParser.GetCronObjectFromString("0 0-30 9 ? * MON *");
            Assert.Equal((new TimeSpan(9, 0, 0), new TimeSpan(9, 30, 0)), (range.TimeStampFrom.TimeOfDay, range.TimeStampTo?.TimeOfDay));

            // Fails unmended in any year that is not a leap year.
            Assert.Equal(new DateTime(2028, 2, 29), CronParser.GetCronObjectFromString("0 0 8 29 2 ? 2028").Date);
        }

        [Fact]
        public void GetCronObjectFromString_NullWhenNoCron()
        {
            Assert.Null(CronParser.GetCronObjectFromString("no cron"));
        }

        /// <summary>
        /// The old culture is restored in finally, even when the action throws, so no later test on
        /// the same thread inherits the culture.
        /// </summary>
        internal static T WithCulture<T>(string culture, Func<T> action)
        {
            var old = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            try
            {
                return action();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = old;
            }
        }
    }

    public class FennoTraCronEditorTests
    {
        /// <summary>
        /// Each expression must open on its tab and come back unchanged from CronString, which
        /// shows that reading and building agree. GetCronStatus is expected to be false right after
        /// loading.
        /// </summary>
        [Theory]
        [InlineData("0 */15 * * * ? *", "MinutesXtraTabPage")]
        [InlineData("0 0 */2 * * ? *", "HoursXtraTabPage")]
        [InlineData("0 0 8 */3 * ? *", "DaysXtraTabPage")]
        [InlineData("0 0 8 5-31/3 * ? *", "DaysXtraTabPage")]
        [InlineData("0 0 8 ? * MON,WED *", "WeeksXtraTabPage")]
        [InlineData("0 0 8 ? */2 MON#2 *", "MonthsXtraTabPage")]
        [InlineData("0 0 8 ? 2-4/1 MON#2 *", "MonthsXtraTabPage")]
        [InlineData("0 0 8 L */1 ? *", "MonthsXtraTabPage")]
        [InlineData("0 0 8 ? */1 6L *", "MonthsXtraTabPage")]
        [InlineData("0 0 8 1 6,12 ? */1", "YearsXtraTabPage")]
        [InlineData("0 0 8 1 6 ? */1", "YearsXtraTabPage")]
        [InlineData("0 30 9 24 12 ? 2030", "OnceXtraTabPage")]
        public void OpensOnTheTabOfTheExpression_AndBuildsItBack(string cron, string tab)
        {
            using (var editor = new CronEditor(cron))
            {
                Assert.Equal(tab, TabControl(editor).SelectedTabPage.Name);
                Assert.Equal(cron, editor.CronString);
                Assert.False(editor.GetCronStatus());
            }
        }

        [Fact]
        public void ChangingTheControls_ChangesTheExpression()
        {
            using (var editor = new CronEditor())
            {
                var tabs = TabControl(editor);
                Assert.Equal("OnceXtraTabPage", tabs.SelectedTabPage.Name);
                // With no expression the editor opens on the Once tab at midnight today, so the
                // expected text is built from DateTime.Today.
                Assert.Equal($"0 0 0 {DateTime.Today.Day} {DateTime.Today.Month} ? {DateTime.Today.Year}", editor.CronString);

                // Switching tabs rebuilds the expression from that tab's controls alone.
                tabs.SelectedTabPage = (XtraTabPage)tabs.TabPages["MinutesXtraTabPage"];
                Find<NumericUpDown>(editor, "MinutesNumericUpDown").Value = 15;
                Assert.Equal("0 */15 * * * ? *", editor.CronString);

                tabs.SelectedTabPage = (XtraTabPage)tabs.TabPages["WeeksXtraTabPage"];
                // With no weekday checked, the weekday field is "*".
                Assert.Equal("0 0 0 ? * * *", editor.CronString);
                var weeks = Find<CheckedListBoxControl>(editor, "WeeksCheckedListBox");
                weeks.SetItemChecked(1, true);
                // Item 1 gives MON and item 5 gives FRI.
                weeks.SetItemChecked(5, true);
                Assert.Equal("0 0 0 ? * MON,FRI *", editor.CronString);

                Find<CheckEdit>(editor, "ToCheckEdit").Checked = true;
                Find<TimeEdit>(editor, "ToTimeStampTimeEdit").Time = DateTime.Today.AddHours(17).AddMinutes(30);
                // Turning on the To time makes each time field a range from the From time, which
                // is midnight, to the To time 17:30: seconds 0-0, minutes 0-30, hours 0-17.
                Assert.Equal("0-0 0-30 0-17 ? * MON,FRI *", editor.CronString);
                // The hour range 0-17 covers the whole of hour 17, so the description ends at
                // 17:59 and not 17:30.
                Assert.Equal("Seconds 0 through 0 past the minute, minutes 0 through 30 past the hour, between 00:00 and 17:59, only on Monday and Friday",
                    FennoTraCronTests.WithCulture("en-US", () => editor.CronHumanReadable));
            }
        }

        [Fact]
        public void MonthlyCombos_BuildTheDayFields()
        {
            using (var editor = new CronEditor("0 0 8 ? */2 MON#2 *"))
            {
                // Choosing WorkDay moves the rule into the day-of-month field: the Second of MON#2
                // becomes "2W", and the weekday field becomes "?".
                Find<ComboBoxEdit>(editor, "WeeklyPeriodicityMonthComboBox").EditValue = FennoTra.Cron.DayOfWeek.GetName(DayOfWeekPeriodicity.WorkDay);
                Assert.Equal("0 0 8 2W */2 ? *", editor.CronString);
                // Choosing Last turns "2W" into "LW".
                Find<ComboBoxEdit>(editor, "MonthlyPeriodicityMonthComboBox").EditValue = DayOfMonth.GetDayOfMonthName(DayOfMonthPeriodicity.Last);
                Assert.Equal("0 0 8 LW */2 ? *", editor.CronString);
                Find<ComboBoxEdit>(editor, "WeeklyPeriodicityMonthComboBox").EditValue = FennoTra.Cron.DayOfWeek.GetName(DayOfWeekPeriodicity.Friday);
                // Choosing Friday with Last moves the rule back to the weekday field as "6L", and
                // the day field returns to "?".
                Assert.Equal("0 0 8 ? */2 6L *", editor.CronString);
            }
        }

        [Fact]
        public void ResetAndPaste_LoadTheWholeExpression()
        {
            using (var editor = new CronEditor("0 0 8 ? * MON,FRI *"))
            {
                var weeks = Find<CheckedListBoxControl>(editor, "WeeksCheckedListBox");
                weeks.SetItemChecked(3, true);
                Find<CheckEdit>(editor, "ToCheckEdit").Checked = true;
                // ResetButton_Click is private, so it is called through reflection. It reloads the
                // expression the editor opened with, dropping the extra weekday and the To time.
                Call(editor, "ResetButton_Click", null, EventArgs.Empty);
                Assert.Equal("0 0 8 ? * MON,FRI *", editor.CronString);

                // UserPasteCron loads a whole new expression: only Tuesday stays checked, and the
                // From time moves to hour 9.
                Call(editor, "UserPasteCron", "0 0 9 ? * TUE *");
                // The checked values are DayOfWeekPeriodicity numbers, not item indexes.
                Assert.Equal(new[] { (int)DayOfWeekPeriodicity.Tuesday }, weeks.Items.GetCheckedValues().Cast<int>());
                Assert.Equal(9, Find<TimeEdit>(editor, "FromTimeStampTimeEdit").Time.Hour);
            }
        }

        [Fact]
        public void ResetAndPaste_UncheckWeekdaysAndMonthsTheExpressionLacks()
        {
            using (var editor = new CronEditor("0 0 0 ? * * *"))
            {
                var weeks = Find<CheckedListBoxControl>(editor, "WeeksCheckedListBox");
                weeks.SetItemChecked(1, true);
                Call(editor, "ResetButton_Click", null, EventArgs.Empty);
                // Resetting to an expression whose weekday field is "*" unchecks every weekday.
                Assert.Empty(weeks.Items.GetCheckedValues());
                Assert.Equal("0 0 0 ? * * *", editor.CronString);
            }

            using (var editor = new CronEditor("0 0 8 1 * ? */1"))
            {
                var months = Find<CheckedComboBoxEdit>(editor, "MonthsOfYearComboBox").Properties.Items;
                months[5].CheckState = CheckState.Checked;
                Call(editor, "UserPasteCron", "0 0 9 ? */2 MON#2 *");
                Assert.Empty(months.GetCheckedValues());
                months[5].CheckState = CheckState.Checked;
                Call(editor, "UserPasteCron", "0 0 9 1 3 ? */1");
                // Pasting month 3 leaves only the value 3 checked; the check made at index 5 is
                // cleared.
                Assert.Equal(new object[] { 3 }, months.GetCheckedValues());
            }
        }

        private static void Call(CronEditor editor, string method, params object[] args) =>
            typeof(CronEditor).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, args);

        /// <summary>
        /// Looks only at the form's direct children, and Single throws unless there is exactly one
        /// tab control.
        /// </summary>
        private static XtraTabControl TabControl(Form editor) => editor.Controls.OfType<XtraTabControl>().Single();

        /// <summary>
        /// Searches nested controls too, and Single throws unless exactly one control has the name.
        /// </summary>
        private static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();
    }

    public class FennoTraDynamicFormTests
    {
        /// <summary>
        /// Three properties carry DynamicForm attributes, and NotOnTheForm has none.
        /// </summary>
        public class Order
        {
            [DynamicForm(controlType: ControlType.DropDownIndex)]
            public string First { get; set; }

            [DynamicForm(optional: true, controlType: ControlType.DropDownIndex)]
            public string Second { get; set; }

            [DynamicForm(controlType: ControlType.TextInput)]
            public string Note { get; set; }

            public string NotOnTheForm { get; set; }
        }

        [Fact]
        public void RenderDynamicForm_BuildsControls_AndResultReadsThem()
        {
            var panel = new FlowLayoutPanel();
            var form = DynamicForm<Order>.RenderDynamicForm(panel);

            Assert.Equal(2, form.Count);
            Assert.Equal(2, panel.Controls.Count);
            var first = (ComboBoxEdit)form[o => o.First];
            // The drop-down offers "1", "2" and "3".
            Assert.Equal(new object[] { "1", "2", "3" }, first.Properties.Items.Cast<object>());
            // Second is optional, so only First is required.
            Assert.Equal(new[] { first }, form.NonOptionalValues);

            first.EditValue = "3";
            ((ComboBoxEdit)form[o => o.Second]).EditValue = "1";
            // Result builds a new Order from the controls. Note has no control and stays null.
            var order = form.Result;
            Assert.Equal(("3", "1", null), (order.First, order.Second, order.Note));
        }

        [Fact]
        public void LooksUpAndEnumeratesTheControlsByProperty()
        {
            var form = DynamicForm<Order>.RenderDynamicForm(new FlowLayoutPanel());
            var first = form[o => o.First];

            Assert.True(form.ContainsKey(o => o.First));
            // A newly written lambda o => o.First is found, so keys match by the property named,
            // not by the lambda instance.
            var stored = form.Contains(new KeyValuePair<Expression<Func<Order, object>>, Control>(o => o.First, first));
            Assert.True(stored);
            Assert.False(form.TryGetValue(o => o.Note, out var none));
            Assert.Null(none);

            var seen = new List<Control>();
            // MoveNext and Current enumerate the controls in the order the properties are
            // declared.
            while (form.MoveNext())
                seen.Add(form.Current.Value);
            Assert.Equal(new[] { first, form[o => o.Second] }, seen);
        }
    }

    public class FennoTraGridViewHelperTests
    {
        public class Row
        {
            public string Name { get; set; }
            public string Empty { get; set; }
            public int Amount { get; set; }
        }

        [Fact]
        public void SetupStandardGridView_HidesEmptyColumns_SortsAndCapsWidths()
        {
            var grid = new GridControl();
            var view = new GridView();
            grid.MainView = view;
            // The view is set up before its columns and data exist, so the settings must apply to
            // columns added later.
            view.SetupStandardGridView(size: 60, columnName: "Name", sortOrder: ColumnSortOrder.Descending);
            view.Columns.Add(new DevExpress.XtraGrid.Columns.GridColumn { FieldName = "Name", Width = 200 });
            view.Columns.Add(new DevExpress.XtraGrid.Columns.GridColumn { FieldName = "Empty" });
            view.Columns.Add(new DevExpress.XtraGrid.Columns.GridColumn { FieldName = "Amount", Width = 40 });

            grid.DataSource = new List<Row>
            {
                new Row { Name = "b", Amount = 2 }, new Row { Name = "c", Amount = 3 }, new Row { Name = "a", Amount = 1 }
            };

            // Every row's Empty is null, so that column is hidden.
            Assert.False(view.Columns["Empty"].Visible);
            Assert.Equal(new[] { "Name", "Amount" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.Name));
            // The rows are sorted by Name, descending, as set up: c, b, a.
            Assert.Equal(new object[] { "c", "b", "a" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Name"].Value));
            // Widths are capped at size 60: Name drops from 200 to 60, while Amount at 40 stays.
            Assert.Equal((60, 40), (view.Columns["Name"].Width, view.Columns["Amount"].Width));
            Assert.True(grid.ReadOnly);

            // SortBy Amount sorts ascending: 1, 2, 3.
            view.SortBy("Amount");
            Assert.Equal(new object[] { 1, 2, 3 }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Amount"].Value));
        }
    }

    public class FennoTraEditorHelperTests
    {
        public class Person
        {
            public string Name { get; set; }
            public int Id { get; set; }
        }

        [Fact]
        public void CustomDisplayText_FillsTheFormatFromTheValue()
        {
            var byName = new DevExpress.XtraEditors.Controls.CustomDisplayTextEventArgs(new Person { Name = "Anna", Id = 7 }, "");
            // {Name} and {Id} are filled from the object's properties. {name} is left as it is,
            // because the match is case-sensitive.
            LookupEditHelper.CustomDisplayText(null, byName, "{Name} ({Id}) {name}");
            Assert.Equal("Anna (7) {name}", byName.DisplayText);

            var byIndex = new DevExpress.XtraEditors.Controls.CustomDisplayTextEventArgs(new Person { Name = "Anna", Id = 7 }, "");
            // When properties are passed, the format's indexes refer to them in order: {0} is Name
            // and {1} is Id, giving "7: Anna".
            LookupEditHelper.CustomDisplayText(null, byIndex, "{1}: {0}", typeof(Person).GetProperty("Name"), typeof(Person).GetProperty("Id"));
            Assert.Equal("7: Anna", byIndex.DisplayText);
        }

        [Fact]
        public void DoActionDisableInput_DisablesTheItemsAndShowsTheMessageDuringTheAction()
        {
            var items = new[] { new DevExpress.XtraBars.BarItem(), new DevExpress.XtraBars.BarItem() };
            var panel = new DevExpress.XtraWaitForm.ProgressPanel();
            var seen = "";
            // During the action the items are disabled, and the panel shows the caption "Vent
            // venligst" with the message as its description. Afterwards the items are enabled
            // again.
            ProgressHelper.DoActionDisableInput(() => seen = $"{items.Any(i => i.Enabled)} {panel.Caption}: {panel.Description}", panel, items, "Henter");
            Assert.Equal("False Vent venligst: Henter", seen);
            Assert.True(items.All(i => i.Enabled));
        }

        [Fact]
        public void DoActionDisableInput_EnablesTheInputAndHidesThePanelWhenTheActionThrows()
        {
            var items = new[] { new DevExpress.XtraBars.BarItem() };
            var controls = new Control[] { new TextBox() };
            var panel = new DevExpress.XtraWaitForm.ProgressPanel();
            var fail = new Action(() => throw new InvalidOperationException());
            // Both overloads, one for bar items and one for controls, let the exception through to
            // the caller.
            Assert.Throws<InvalidOperationException>(() => ProgressHelper.DoActionDisableInput(fail, panel, items));
            Assert.Throws<InvalidOperationException>(() => ProgressHelper.DoActionDisableInput(fail, panel, controls));
            // Even after the throw, the input is enabled again and the panel is hidden.
            Assert.Equal((true, true, false), (items[0].Enabled, controls[0].Enabled, panel.Visible));
        }
    }
}

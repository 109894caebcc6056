using System.ComponentModel.DataAnnotations;

namespace FennoTra.Cron
{
    /// <summary>
    /// The outcome of CronUtility.CronStringValid.
    /// </summary>
    public enum CronResult
    {
        CronOk,
        MissingCron,
        NumberOfElementsNotInRange,
        WrongFormat,
        OnlyDayInMonthOrWeek,
        TooLargeWeekOffset,
        UnknownError
    }

    /// <summary>
    /// The kind of schedule an expression describes; each kind but Second has a tab in the CronEditor.
    /// </summary>
    public enum CronType
    {
        Second,
        Minutes,
        Hours,
        Daily,
        Weekly,
        Monthly,
        Yearly,
        Once
    }

    /// <summary>
    /// The weekdays count from Sunday = 0 (the cron field numbers them one higher), followed by any
    /// day and a work day. The CronEditor's weekday combo boxes list them in this order.
    /// </summary>
    public enum DayOfWeekPeriodicity
    {
        [Display(Name = "Søndag")] Sunday,
        [Display(Name = "Mandag")] Monday,
        [Display(Name = "Tirsdag")] Tuesday,
        [Display(Name = "Onsdag")] Wednesday,
        [Display(Name = "Torsdag")] Thursday,
        [Display(Name = "Fredag")] Friday,
        [Display(Name = "Lørdag")] Saturday,
        [Display(Name = "Dag")] Day,
        [Display(Name = "Hverdag")] WorkDay
    }

    /// <summary>
    /// Which occurrence in the month: Last = 0, then First to Fifth. The CronEditor's periodicity
    /// combo boxes list them in this order.
    /// </summary>
    public enum DayOfMonthPeriodicity
    {
        [Display(Name = "Sidste")] Last,
        [Display(Name = "Første")] First,
        [Display(Name = "Anden")] Second,
        [Display(Name = "Tredje")] Third,
        [Display(Name = "Fjerde")] Fourth,
        [Display(Name = "Femte")] Fifth
    }

    /// <summary>
    /// The months by their number in the cron month field.
    /// </summary>
    public enum MonthOfYearPeriodicity
    {
        January = 1,
        February,
        March,
        April,
        May,
        June,
        July,
        August,
        September,
        October,
        November,
        December
    }
}

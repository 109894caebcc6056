using System;
using System.Collections.Generic;

namespace FennoTra.Cron
{
    /// <summary>
    /// A flat set of values for the edit fields. Day, month and year bounds are kept as text, and
    /// they are empty when the field has no range.
    /// </summary>
    public class CronObject
    {
        public string? RepeatingDay { get; set; }
        public string? DayFrom  { get; set; }
        public string? DayTo { get; set; }
        public string? RepeatingMonth { get; set; }
        public string? MonthFrom { get; set; }
        public string? MonthTo { get; set; }
        public string? YearFrom { get; set; }
        public string? YearTo { get; set; }
        public string? YearPeriodicity { get; set; }
        /// <summary>
        /// The choosen days of the week e.g. the 10 - 14 between, or monday, tuesday, and wednesday. 
        /// </summary>
        public IEnumerable<DayOfWeekPeriodicity>? DayOfWeeks { get; set; }
        /// <summary>
        /// The time in the day the cron is supposed start.
        /// </summary>
        public DateTime TimeStampFrom { get; set; }
        /// <summary>
        /// The time in the day the cron is supposed run until.
        /// </summary>
        public DateTime? TimeStampTo { get; set; }
        /// <summary>
        /// The date the cron start. (not daily/weekly)
        /// </summary>
        public DateTime Date { get; set; }
        /// <summary>
        /// The repating period e.g. the first, second, last week and so forward in a month. (daily and weekly)
        /// </summary>
        public DayOfMonthPeriodicity? DayOfMonth { get; set; }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using PritaRen;

namespace FennoTra.Cron
{
    public static class DayOfWeek
    {
        public static readonly Dictionary<DayOfWeekPeriodicity, string> ShortWeekDayNameDictionary =
            new Dictionary<DayOfWeekPeriodicity, string>
            {
                { DayOfWeekPeriodicity.Sunday, "SUN" },
                { DayOfWeekPeriodicity.Monday, "MON" },
                { DayOfWeekPeriodicity.Tuesday, "TUE" },
                { DayOfWeekPeriodicity.Wednesday, "WED" },
                { DayOfWeekPeriodicity.Thursday, "THU" },
                { DayOfWeekPeriodicity.Friday, "FRI" },
                { DayOfWeekPeriodicity.Saturday, "SAT" }
            };

        /// <summary>
        /// Every value in enum order, as the weekday combo boxes list them.
        /// </summary>
        public static IEnumerable<DayOfWeekPeriodicity> GetDayOfWeekList() =>
            Enum.GetValues(typeof(DayOfWeekPeriodicity)).Cast<DayOfWeekPeriodicity>();

        /// <summary>
        /// The seven weekdays, without Day and WorkDay.
        /// </summary>
        public static IEnumerable<DayOfWeekPeriodicity> GetSpecificDayOfWeekList() => ShortWeekDayNameDictionary.Keys;

        public static string GetName(DayOfWeekPeriodicity dayOfWeek) => dayOfWeek.GetDisplayValue();

        /// <summary>
        /// True when all seven weekdays are in the list.
        /// </summary>
        public static bool IsEveryWeekInList(IEnumerable<DayOfWeekPeriodicity> weekDays) =>
            !GetSpecificDayOfWeekList().Except(weekDays).Any();

        /// <summary>
        /// The cron short name ("MON"), or null for Day and WorkDay.
        /// </summary>
        public static string GetShortWeekDayName(this DayOfWeekPeriodicity dayOfWeek) =>
            ShortWeekDayNameDictionary.TryGetValue(dayOfWeek, out var name) ? name : null;

        /// <summary>
        /// The weekday a cron short name ("mon", "TUE") stands for, or null.
        /// </summary>
        public static DayOfWeekPeriodicity? GetLongWeekDayName(string shortName)
        {
            foreach (var pair in ShortWeekDayNameDictionary)
            {
                if (pair.Value.Equals(shortName, StringComparison.InvariantCultureIgnoreCase)) return pair.Key;
            }

            return null;
        }
    }

    public static class DayOfMonth
    {
        public static string GetDayOfMonthName(DayOfMonthPeriodicity dayOfMonth) => dayOfMonth.GetDisplayValue();

        /// <summary>
        /// The names in enum order, as the periodicity combo boxes list them.
        /// </summary>
        public static IEnumerable<string> GetDayOfMonthNames() =>
            Enum.GetValues(typeof(DayOfMonthPeriodicity)).Cast<DayOfMonthPeriodicity>().Select(GetDayOfMonthName);
    }

    public static class MonthOfYear
    {
        public static IEnumerable<MonthOfYearPeriodicity> GetMonthOfYearList() =>
            Enum.GetValues(typeof(MonthOfYearPeriodicity)).Cast<MonthOfYearPeriodicity>();
    }

    public static class StringExtensions
    {
        /// <summary>
        /// Fills each {Name} slot with the value of the object's property of that name; slots the
        /// object has no property for stay as they are.
        /// </summary>
        public static string FormatValues(this string text, object values)
        {
            return System.Text.RegularExpressions.Regex.Replace(text, @"\{(\w+)\}", match =>
            {
                var property = values.GetType().GetProperty(match.Groups[1].Value);
                return property == null ? match.Value : property.GetValue(values)?.ToString() ?? string.Empty;
            });
        }

        public static string FirstCharToUpper(this string text) =>
            string.IsNullOrEmpty(text) ? text : char.ToUpper(text[0]) + text.Substring(1);
    }
}

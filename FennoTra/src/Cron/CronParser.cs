/*
 * Turns a cron string into a CronObject by matching it with CronUtility.Regex and reading each
 * named group with its own helper. Seconds, minutes and hours are added onto TimeStampFrom and,
 * for '-' ranges, onto TimeStampTo. Day, month and year values and ranges are stored as text, and
 * the weekday field becomes a list of DayOfWeekPeriodicity values. Most helpers report unreadable
 * input through SomethingFailed as a logged warning and return a fallback such as 0, "*", Last or
 * null, so parsing goes on. An exception that does escape, such as an impossible date, is caught
 * in GetCronObjectFromString, which returns the object filled up to that point.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PritaRen;
using KonvToolboxWin;
using Microsoft.Extensions.Logging;
// ReSharper disable MemberCanBePrivate.Global
// ReSharper disable MemberCanBeInternal

namespace FennoTra.Cron
{
    public class CronParser
    {
        /// <summary>
        /// One static logger serves every call, and every parse problem reaches it as a warning
        /// through SomethingFailed.
        /// </summary>
        private static readonly ILogger<CronParser> Logger = new IoCLogHandler<CronParser>("FennoTra.Cron", null).Logger;

        // Const regex group names
        private const string SecondName = "Second";
        /// <summary>
        /// These names, like SecondName above, must equal the group names in CronUtility.Regex;
        /// Match.Groups returns an unsuccessful group with an empty Value for an unknown name, so a
        /// misspelling gives empty strings instead of an error.
        /// </summary>
        private const string MinuteName = "Minute";
        private const string HourName = "Hour";
        private const string DayOfMonthName = "DayOfMonth";
        private const string MonthName = "Month";
        private const string DayOfWeekName = "DayOfWeek";
        private const string YearName = "Year";

        /// <summary>
        /// Returns null only when the regex does not match; otherwise an object always comes back.
        /// TimeStampFrom starts at the default DateTime (year 1, midnight), so only its time of day
        /// carries meaning, while TimeStampTo is based on DateTime.Today.
        /// </summary>
        public static CronObject? GetCronObjectFromString(string cronString)
        {
            CronObject cronObject = new CronObject();
            try
            {
                // Parse the Cron text.
                var match = CronUtility.Regex.Match(cronString);
                if (!match.Success)
                {
                    return null;
                }

                // Parse the Times
                if (match.Groups[SecondName].Success)
                {
                    // Adds the number after the last '/' (15 for "0/15", 5 for "5", 0 for "*").
                    // For a range such as "10-20" that helper finds no number, logs a warning and
                    // adds 0; the range is handled on the next lines.
                    cronObject.TimeStampFrom = cronObject.TimeStampFrom.AddSeconds(GetSecondsFromCronString(match.Groups[SecondName].Value));
                    // Only a '-' range yields values: "10-20" moves the start by 10 s and sets the
                    // end to today plus 20 s, while a plain "5" gives (null, null).
                    var (from, to) = GetFromToIntFromCronString(match.Groups[SecondName].Value);
                    if (from != null)
                        cronObject.TimeStampFrom = cronObject.TimeStampFrom.AddSeconds((double)from);
                    if (to != null)
                    {
                        // TimeStampTo is created on first use from today's midnight, so the first
                        // of second, minute and hour that has a range starts it and later fields
                        // add to it.
                        cronObject.TimeStampTo ??= DateTime.Today;
                        cronObject.TimeStampTo = cronObject.TimeStampTo.Value.AddSeconds((double)to);
                    }
                }

                cronObject.TimeStampFrom = cronObject.TimeStampFrom.AddMinutes(
                    GetMinutesFromCronString(match.Groups[MinuteName].Value));
                {
                    var (from, to) = GetFromToIntFromCronString(match.Groups[MinuteName].Value);
                    if (from != null)
                        cronObject.TimeStampFrom = cronObject.TimeStampFrom.AddMinutes((double)from);
                    if (to != null)
                    {
                        cronObject.TimeStampTo ??= DateTime.Today;
                        cronObject.TimeStampTo = cronObject.TimeStampTo.Value.AddMinutes((double)to);
                    }
                }

                // Example "0 0 9-17": the hour helper logs and adds 0, the range adds 9 hours to
                // the start and 17 to the end, and the fixed seconds and minutes below add
                // nothing, giving 09:00 to 17:00.
                cronObject.TimeStampFrom = cronObject.TimeStampFrom.AddHours(
                    GetHoursFromCronString(match.Groups[HourName].Value));
                {
                    var (from, to) = GetFromToIntFromCronString(match.Groups[HourName].Value);
                    if (from != null)
                        cronObject.TimeStampFrom = cronObject.TimeStampFrom.AddHours((double)from);
                    if (to != null)
                    {
                        cronObject.TimeStampTo ??= DateTime.Today;
                        cronObject.TimeStampTo = cronObject.TimeStampTo.Value.AddHours((double)to);
                    }
                }

                // A field with a fixed value has no range, so it ends where it starts: "0 0-30 9"
                // runs from 09:00 to 09:30.
                if (cronObject.TimeStampTo != null)
                    cronObject.TimeStampTo = cronObject.TimeStampTo.Value
                        .AddSeconds(int.TryParse(match.Groups[SecondName].Value, out int second) ? second : 0)
                        .AddMinutes(int.TryParse(match.Groups[MinuteName].Value, out int minute) ? minute : 0)
                        .AddHours(int.TryParse(match.Groups[HourName].Value, out int hour) ? hour : 0);

                // Set repeating day and -months
                cronObject.RepeatingDay = GetDayOfMonthFromCronString(match.Groups[DayOfMonthName].Value);

                {
                    // A null int? formats as an empty string, so a day field without a range
                    // leaves DayFrom and DayTo empty; "1-15" gives "1" and "15".
                    var (from, to) = GetFromToIntFromCronString(match.Groups[DayOfMonthName].Value);
                    cronObject.DayFrom = from.ToString();
                    cronObject.DayTo = to.ToString();
                }

                // Set Week of Month
                cronObject.DayOfMonth = GetWeekOfMonthFromCronString(match.Groups[DayOfWeekName].Value,
                    match.Groups[DayOfMonthName].Value);

                cronObject.RepeatingMonth = GetMonthFromCronString(match.Groups[MonthName].Value);

                {
                    // Only the first dashed item of a list counts: "1,3-5" gives MonthFrom "3" and
                    // MonthTo "5".
                    var (from, to) = GetFromToIntFromCronString(match.Groups[MonthName].Value);
                    cronObject.MonthFrom = from.ToString();
                    cronObject.MonthTo = to.ToString();
                }

                // Set DayOfWeeks
                cronObject.DayOfWeeks = GetWeekDayOfMonthFromCronString(match.Groups[DayOfWeekName].Value,
                    match.Groups[DayOfMonthName].Value);

                {
                    // The year step is split off first, so "2020-2030/2" yields periodicity "2"
                    // and the range "2020" to "2030".
                    var (yearFromToString, yearPeriodicity) = GetYearAndPeriodicityFromCronString(match.Groups[YearName].Value);

                    cronObject.YearPeriodicity = yearPeriodicity;

                    var (from, to) = GetFromToIntFromCronString(yearFromToString);
                    cronObject.YearFrom = from.ToString();
                    cronObject.YearTo = to.ToString();
                }

                // Date is set last and reads the raw day, month and year groups again; when it
                // throws, every other field has already been set.
                cronObject.Date = GetOnceDateOfMonthFromCronString(match.Groups[DayOfMonthName].Value,
                    match.Groups[MonthName].Value, match.Groups[YearName].Value);
            }
            catch (Exception ex)
            {
                // Every exception is logged as CronType.Second whatever field failed, with the
                // flattened exception text in the slot the helpers use for a group name.
                SomethingFailed(CronType.Second, $"{ex.FlattenException()}", new []{ cronString });
                return cronObject;
            }
            return cronObject;
        }

        /// <summary>
        /// Returns the step after the last '/' or the plain number; "*" gives 0 without a warning,
        /// and anything else, such as a range or a list, logs and gives 0. The minute and hour
        /// helpers below follow the same rules.
        /// </summary>
        private static int GetSecondsFromCronString(string secondString)
        {
            secondString = secondString.Split('/').LastOrDefault() ?? string.Empty;

            if (int.TryParse(secondString, out int seconds))
                return seconds;
            if (secondString.Equals("*"))
                return 0;
            SomethingFailed(CronType.Second, SecondName, new []{ "second" });
            return 0;
        }

        private static int GetMinutesFromCronString(string minuteString)
        {
            minuteString = minuteString.Split('/').LastOrDefault() ?? string.Empty;
            if (int.TryParse(minuteString, out int minutes))
                return minutes;
            if (minuteString.Equals("*"))
                return 0;
            SomethingFailed(CronType.Minutes, MinuteName, new []{ "minute", "minuteString" });
            return 0;
        }

        private static int GetHoursFromCronString(string hourString)
        {
            hourString = hourString.Split('/').LastOrDefault() ?? string.Empty;
            if (int.TryParse(hourString, out int hours))
                return hours;
            if (hourString.Equals("*"))
                return 0;
            SomethingFailed(CronType.Hours, HourName, new []{ "hour", "hourString" });
            return 0;
        }

        /// <summary>
        /// Reads a single range: any '/' step is dropped, then the first comma item containing '-'
        /// is taken. "1,5-10,20-25/2" gives (5, 10); a value without '-' gives (null, null).
        /// </summary>
        private static Tuple<int?, int?> GetFromToIntFromCronString(string inputString)
        {
            inputString = inputString.Split('/').FirstOrDefault() ?? string.Empty;
            // if multiple dates, select the first.
            inputString = inputString.Split(',').FirstOrDefault(s => s.Contains("-")) ?? string.Empty;
            return GetFromTo(inputString.Split('-'));
        }

        /// <summary>
        /// Each end is parsed on its own, so "5-" gives (5, null) and a non-numeric end becomes
        /// null; with a single part, "7", both ends would be 7.
        /// </summary>
        private static Tuple<int?, int?> GetFromTo(IEnumerable<string> fromTo)
        {
            var parts = fromTo.ToList();
            int? from = int.TryParse(parts.FirstOrDefault()?.Split(',').LastOrDefault(), out int fromValue)
                ? (int?)fromValue
                : null;
            int? to = int.TryParse(parts.LastOrDefault()?.Split(',').LastOrDefault(), out int toValue)
                ? (int?)toValue
                : null;

            return new Tuple<int?, int?>(from, to);
        }

        private static string GetDayOfMonthFromCronString(string dayOfMonthString)
        {
            // If it is a number just return it.
            if (int.TryParse(dayOfMonthString, out int day))
                return day.ToString();

            // Check if there has been declared an interval
            if (int.TryParse(dayOfMonthString.Split('/').LastOrDefault(), out int intervalDay))
                return intervalDay.ToString();

            if (dayOfMonthString.Equals("*") ||
                dayOfMonthString.Equals("?") ||
                dayOfMonthString.Equals("L") ||
                dayOfMonthString.EndsWith("W") ||
                dayOfMonthString.Equals("LW"))
                return dayOfMonthString;
            
            SomethingFailed(CronType.Daily, DayOfMonthName, new[] { "daysOfMonth", "intervalDay" });
            
            if (int.TryParse(dayOfMonthString, out int dayOfMonth))
                return dayOfMonth.ToString();

            if (dayOfMonthString.Equals("*") ||
                dayOfMonthString.Equals("?") ||
                dayOfMonthString.Equals("L") ||
                dayOfMonthString.Equals("W") ||
                dayOfMonthString.Equals("LW"))
                return dayOfMonthString;
            
            SomethingFailed(CronType.Monthly, DayOfMonthName, new[] { "dayOfMonth" });
            return "*";
        }

        /// <summary>
        /// Chooses the week of the month by precedence: an "L" in either field gives Last; a "W"
        /// day uses its first digit ("15W" gives 1); "#n" in the weekday uses n ("MON#2" gives 2);
        /// then a plain day number or the step after '/'. "?" gives Last, and an unreadable value
        /// also gives Last after a warning.
        /// </summary>
        private static DayOfMonthPeriodicity? GetWeekOfMonthFromCronString(string dayOfWeekString, string dayOfMonthString)
        {
            if (dayOfWeekString.Contains("L") || dayOfMonthString.Contains("L"))
                return DayOfMonthPeriodicity.Last;
            if (dayOfMonthString.Contains("W"))
            {
                if (int.TryParse(dayOfMonthString.FirstOrDefault().ToString(), out int week))
                    return (DayOfMonthPeriodicity)week;
            }
            if (dayOfWeekString.Contains("#"))
            {
                if (int.TryParse(dayOfWeekString.Split('#').LastOrDefault(), out int week))
                    return (DayOfMonthPeriodicity)week;
                SomethingFailed(CronType.Weekly, DayOfWeekName, new[] { "dayOfWeekString" });
            }
            // The enum cast does not check range, so a day such as 15 becomes the value 15 whether
            // or not a member has that value.
            if (int.TryParse(dayOfMonthString, out int dayNumber))
                return (DayOfMonthPeriodicity)dayNumber;
            if (int.TryParse(dayOfMonthString.Split('/').LastOrDefault(), out dayNumber))
                return (DayOfMonthPeriodicity)dayNumber;
            if (dayOfMonthString.Equals("?"))
                return DayOfMonthPeriodicity.Last;
            
            SomethingFailed(CronType.Weekly, DayOfMonthName, new[] { "dayOfMonthString" });
            
            return DayOfMonthPeriodicity.Last;
        }

        private static string GetMonthFromCronString(string month)
        {
            month = month.Split('/').LastOrDefault() ?? string.Empty;

            if (int.TryParse(month, out int monthNumber))
                return monthNumber.ToString();
            if (month.Equals("*") || month.Contains(",") ||
                month.Equals("L") || month.Equals("W") || month.Equals("LW"))
                return month;
            SomethingFailed(CronType.Monthly, MonthName, new[] { "monthNumber" });
            return "*";
        }

        /// <summary>
        /// Tries the forms in order, and the day-of-month field is checked first: any "W" there
        /// gives WorkDay and "L" gives Day, whatever the weekday field holds. Null means either no
        /// weekday restriction ("?" or "*") or a value that could not be read.
        /// </summary>
        private static IEnumerable<DayOfWeekPeriodicity>? GetWeekDayOfMonthFromCronString(string dayOfWeekString,
            string dayOfMonthString)
        {
            if (dayOfMonthString.Contains("W"))
                return new List<DayOfWeekPeriodicity> { DayOfWeekPeriodicity.WorkDay };

            if (dayOfMonthString.Equals("L"))
                return new List<DayOfWeekPeriodicity> { DayOfWeekPeriodicity.Day };

            // The field numbers weekdays from Sunday = 1, the enum from Sunday = 0.
            if (dayOfWeekString.Contains("L") && int.TryParse(dayOfWeekString.FirstOrDefault().ToString(), out int weekDay))
                return new List<DayOfWeekPeriodicity> { (DayOfWeekPeriodicity)(weekDay - 1) };
            
            // Enum.TryParse also accepts a plain number, so "3" becomes the member with value 3
            // directly, without the minus-one shift used for "nL" above; names match
            // case-insensitively.
            if(Enum.TryParse(dayOfWeekString, true, out DayOfWeekPeriodicity weekDayPeriodicity))
                return new List<DayOfWeekPeriodicity> { weekDayPeriodicity };

            // Used when the text is neither a member name nor a number of the enum.
            if (DayOfWeek.GetLongWeekDayName(dayOfWeekString) is { } weekDayName)
                return new List<DayOfWeekPeriodicity> { weekDayName };
            // For "day#n" only the day part is used here; n is read by
            // GetWeekOfMonthFromCronString. If neither a member name nor a short name in
            // ShortWeekDayNameDictionary matches, FirstOrDefault yields a default pair, so the
            // enum's zero value is returned instead of null.
            if (dayOfWeekString.Contains('#'))
            {
                string? weekDayString = dayOfWeekString.Split('#').FirstOrDefault();
                if (Enum.TryParse(weekDayString, true, out DayOfWeekPeriodicity longNameWeekDay))
                    return new List<DayOfWeekPeriodicity> { longNameWeekDay };
                var shortNamePair = DayOfWeek.ShortWeekDayNameDictionary.FirstOrDefault(pair =>
                    pair.Value.Equals(weekDayString, StringComparison.InvariantCultureIgnoreCase));
                return new List<DayOfWeekPeriodicity> { shortNamePair.Key };
            }
            
            if (dayOfWeekString.Contains('-'))
            {
                // A range of days is often denoted using '-' e.g. 0900 to 1700 on Weekday's = 0900 -1700 1-5
                // Try to parse "1-5" and "2-L"
                var days = dayOfWeekString.Split('-');
                // Inclusive range by enum value: "2-4" yields members 2, 3 and 4, and a reversed
                // "5-2" yields an empty sequence because the count is clamped at 0. Numbers are
                // not shifted by one here, and the result is a lazy sequence, not a list.
                if (days.Length == 2 && ParseDays(days) is var (firstDay, secondDay))
                    return Enumerable.Range(firstDay, Math.Max(0, secondDay - firstDay + 1))
                        .Select(i => (DayOfWeekPeriodicity)i);
            }
            else
            {
                // No weekday restriction: null is returned without a warning.
                if (dayOfWeekString.Equals("?") || dayOfWeekString.Equals("*"))
                    return null;
                
                // If the string contains multiple days denoted by a comma-separated list such as 1,2,3 and add them all

                if (dayOfWeekString.Contains(","))
                {
                    // A list is only split when none of the checks above matched the whole string.
                    // Each item runs through this method again with the same day-of-month field;
                    // items that give null, such as "*", add nothing, and each unreadable item
                    // logs its own warning.
                    var retVals = new List<DayOfWeekPeriodicity>();
                    var dayOfWeeks = dayOfWeekString.Split(',');
                    for (var i = 0; i < dayOfWeeks.Length; i++)
                    {
                        var dayOfWeek = dayOfWeeks[i];
                        // als parse the item before the comma
                        retVals.AddRange(GetWeekDayOfMonthFromCronString(dayOfWeek, dayOfMonthString) ?? Array.Empty<DayOfWeekPeriodicity>());
                    }

                    return retVals;
                }
            }

            // Also reached by a range whose ends are neither both numbers nor both recognised
            // names.
            SomethingFailed(CronType.Weekly, DayOfWeekName, new[] { "WeekDays" });
            return null;
        }

        /// <summary>
        /// Returns the range ends as ints: both numeric ("1-5" gives 1 and 5), or both names that
        /// GetLongWeekDayName recognises, converted to their enum values; a mix or an unknown name
        /// gives null.
        /// </summary>
        private static Tuple<int, int>? ParseDays(string[] days)
        {
            // A day can be parsed as a number or an using the DayOfWeek
            // 15:05 * * 2-2(2nd day Tuesday) or 15:05 * * Tue-Fri(Tuesday to Friday)
            bool canGetFirstAsInt = int.TryParse(days.FirstOrDefault(), out int firstInt);
            bool canGetLastAsInt = int.TryParse(days.LastOrDefault(), out int secondInt);

            if (canGetFirstAsInt && canGetLastAsInt)
                return new Tuple<int, int>(firstInt, secondInt);
            
            DayOfWeekPeriodicity? firstLongWeekDayName = DayOfWeek.GetLongWeekDayName(days.FirstOrDefault());
            DayOfWeekPeriodicity? lastLongWeekDayName = DayOfWeek.GetLongWeekDayName(days.LastOrDefault());
            if (firstLongWeekDayName is { } firstDayName && lastLongWeekDayName is { } lastDayName)
                return new Tuple<int, int>((int)firstDayName, (int)lastDayName);
            return null;
        }

        /// <summary>
        /// Builds the single run date, starting from today. Each part replaces only its own
        /// component, and the date is built once all three are known. A day taken from today is cut
        /// to the length of the chosen month; a given day that does not exist in the chosen month,
        /// such as 31 in April, makes the DateTime constructor throw; the caller catches that.
        /// </summary>
        private static DateTime GetOnceDateOfMonthFromCronString(string dayOfMonthString, string monthString,
            string yearString)
        {
            // EXP: initially setting the Day (created Date) to todays date.
            DateTime createdDate = DateTime.Today;
            // Null means no fixed day, so the day is taken from today when the date is built.
            int? createdDay = null;
            // Month and year start from today and are replaced only by a number or, for the month,
            // an abbreviated name such as "Jan" read with the "MMM" format, first in the invariant
            // culture and then in the current one.
            int createdMonth = createdDate.Month, createdYear = createdDate.Year;

            // Set day
            if (int.TryParse(dayOfMonthString, out int day) && 0 < day)
                createdDay = day;
            else if (!dayOfMonthString.Contains("/") &&
                     !dayOfMonthString.Equals("*")
                     && !dayOfMonthString.Equals("?") &&
                     !dayOfMonthString.EndsWith("W") &&
                     !dayOfMonthString.Equals("LW") &&
                     !dayOfMonthString.Equals("L"))
                SomethingFailed(CronType.Once, DayOfMonthName, new[] { "dayOfMonthNumber" });

            // Set month
            if (int.TryParse(monthString.Split('/').LastOrDefault(), out int monthNumber))
                createdMonth = monthNumber;
            else if (DateTime.TryParseExact(monthString, "MMM", CultureInfo.InvariantCulture,
                DateTimeStyles.None, out DateTime monthNameValue))
                createdMonth = monthNameValue.Month;
            else if (DateTime.TryParseExact(monthString, "MMM", CultureInfo.CurrentCulture,
                DateTimeStyles.None, out monthNameValue))
                createdMonth = monthNameValue.Month;
            else if (!monthString.Equals("*") && !monthString.Equals("?") &&
                     !monthString.Contains(",") && !monthString.Equals("L") &&
                     !monthString.Equals("W") && !monthString.Equals("LW"))
                SomethingFailed(CronType.Once, MonthName, new[] { "monthString", "monthNameValue" });
            
            // Set year
            if (yearString.Contains("/"))
                yearString = yearString.Split('/').FirstOrDefault() ?? "*";
            // After the step is dropped, "2020/2" gives 2020; "*" and "?" keep this year silently,
            // and other values such as a range keep it after a warning.
            if (int.TryParse(yearString, out int year) && 0 < year)
                createdYear = year;
            else if (!yearString.Equals("*") && !yearString.Equals("?"))
                SomethingFailed(CronType.Once, YearName, new[] { "yearString" });
            // Example: on 31 January of a non-leap year with day "*" and month "2", the day
            // becomes Math.Min(31, 28) = 28, giving 28 February. A month above 12 throws from
            // DateTime.DaysInMonth or from the constructor.
            return new DateTime(createdYear, createdMonth,
                createdDay ?? Math.Min(createdDate.Day, DateTime.DaysInMonth(createdYear, createdMonth)));
        }
        
        /// <summary>
        /// "2020/2" gives ("2020", "2"); without '/' the whole string comes back with null
        /// periodicity. Only the first and last parts are kept, so "2020/2/3" gives ("2020", "3").
        /// </summary>
        private static Tuple<string, string?> GetYearAndPeriodicityFromCronString(string yearString)
        {
            if (yearString.Contains("/"))
            {
                var parts = yearString.Split('/');
                return new Tuple<string, string?>(parts.FirstOrDefault() ?? "*", parts.LastOrDefault());
            }
            return new Tuple<string, string?>(yearString, null);
        }

        /// <summary>
        /// Only logs a warning and returns, so the caller goes on with its fallback value. The
        /// regex argument receives a group name, or exception text from GetCronObjectFromString,
        /// and variableNames are labels joined into the message.
        /// </summary>
        private static void SomethingFailed(
            CronType cronType, string regex, IEnumerable<string> variableNames)
        {
            var message = $"CronParser failed on CronType: {cronType}, with value of regex: {regex}, on the following variable names: {string.Join(", ", variableNames)}";
            
            Logger.LogWarning(message);
        }
    }
}

/*
 * Checks cron strings and turns them into text for the user. CronStringValid tests emptiness, the
 * field count, the shared Regex, the rule that day-of-month or day-of-week must be "?", the limit
 * after '#' and finally whether Quartz can build a schedule. GetDescription runs that check, maps
 * each failure to a fixed Danish message, and on success asks CronExpressionDescriptor for a
 * description in the current thread's culture. The public Regex is also what CronParser uses to
 * split a string into named fields, and GetTypeFromCron uses it to classify a schedule.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using CronExpressionDescriptor;
using KonvToolboxWin;
using Microsoft.Extensions.Logging;
using Quartz;
// ReSharper disable UnusedMember.Global

namespace FennoTra.Cron
{
    public class CronUtility
    {
        /// <summary>
        /// Logs under the "FennoTra.Cron" category; only CronStringValid writes to it.
        /// </summary>
        private static readonly ILogger Logger = LoggerFactory.CreateLogger("FennoTra.Cron");

        /// <summary>
        /// Genererer og opsamler det nødvendige data for at skabe visning af cron formlen i menneske læsbart.
        /// </summary>
        /// <param name="cronString"> CRON formel </param>
        /// <param name="options"> Måden som den menneske læsbare tekst skal arbejde </param>
        /// <returns></returns>
        public static DescriptionResult GetDescription(string cronString, Options? options = null)
        {
            // Validation runs first, so each early result pairs a CronResult code with a Danish
            // message, and the description library is reached only by a string that has passed
            // every check.
            if (CronStringValid(cronString) is var cronResult && cronResult != CronResult.CronOk)
            {
                switch (cronResult)
                {
                    case CronResult.MissingCron:
                    {
                        return new DescriptionResult(CronResult.MissingCron, "Manglende CRON formel.");
                    }
                    case CronResult.NumberOfElementsNotInRange:
                    {
                        return new DescriptionResult(CronResult.NumberOfElementsNotInRange,
                            "Manglende CRON elemnet. CRON formlen skal bestå af minimum 5 tegn og maximum 7 tegn separeret med mellemrum.");
                    }
                    case CronResult.WrongFormat:
                    {
                        return new DescriptionResult(CronResult.WrongFormat,
                            "CRON formlen var i forkert format. Tjek https://en.wikipedia.org/wiki/Cron til hjælp af opbygning af formel.");
                    }
                    case CronResult.OnlyDayInMonthOrWeek:
                    {
                        return new DescriptionResult(CronResult.OnlyDayInMonthOrWeek,
                            "CRON formlen kan ikke bestå af både Månedsdage og Ugedage. Én af disse elementer skal være sat som '?'.");
                    }
                    case CronResult.TooLargeWeekOffset:
                    {
                        return new DescriptionResult(CronResult.TooLargeWeekOffset,
                            "Nummeret på ugedagen er for stort. Der kan maksimum være 5 af en given dag i måneden.");
                    }
                    // CronStringValid adds only UnknownError beyond the cases above, so that is
                    // the one code expected here.
                    default: // CronResult.UnknownError
                    {
                        return new DescriptionResult(CronResult.UnknownError,
                            "Ukendt fejl. Tjek https://en.wikipedia.org/wiki/Cron til hjælp af opbygning af formel.");
                    }
                }
            }
            try
            {
                // A caller's Options object is reused and changed: its Locale is always replaced
                // by the current thread's culture name.
                options ??= new Options { Verbose = false };
                options.Locale = GetLocale();

                // Building the Quartz schedule again means any builder exception reaches the catch
                // below and becomes UnknownError with the exception's message.
                if (cronString is {})
                {
                    //Get error if cron fail to build
                    CronScheduleBuilder.CronSchedule(cronString).Build();
                    return new DescriptionResult(CronResult.CronOk,
                        ExpressionDescriptor.GetDescription(cronString, options));
                }
            }
            catch (MissingFieldException)
            {
                return new DescriptionResult(CronResult.MissingCron, "Manglende CRON formel.");
            }
            catch (Exception e)
            {
                // Here the exception message itself is returned as the user text, unlike the fixed
                // Danish messages above.
                return new DescriptionResult(CronResult.UnknownError, e.Message);
            }

            return new DescriptionResult(CronResult.UnknownError, "Hvordan fuck er du nået hertil???");
        }

        /// <summary>
        /// Checker om formelen er syntaktisk gyldig og om værdierne passer med hinanden.
        /// </summary>
        /// <param name="cronString"> CRON formel </param>
        /// <returns> Forklaring af problemet </returns>
        public static CronResult CronStringValid(string cronString)
        {
            // Checks run in order and the first failure is returned: for "0 0 12 * * MON" the
            // day-of-month "*" is not "?", so the result is OnlyDayInMonthOrWeek before Quartz is
            // asked.
            try
            {
                if (cronString is null or "" || string.IsNullOrWhiteSpace(cronString))
                    return CronResult.MissingCron;
                // Fields are counted on single spaces with empty entries dropped, so runs of
                // spaces are allowed, while tabs are not separators.
                var split = cronString.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (5 > split.Length || split.Length > 7)
                    return CronResult.NumberOfElementsNotInRange;

                // The regex has no ^ or $ anchors, so a match may cover only part of the string;
                // the Quartz build below parses the whole string.
                var match = Regex.Match(cronString);
                if (!match.Success)
                    return CronResult.WrongFormat;

                if (!match.Groups["DayOfMonth"].Value.Equals("?") &&
                    !match.Groups["DayOfWeek"].Value.Equals("?"))
                    return CronResult.OnlyDayInMonthOrWeek;

                // Only the number after '#' is checked. For "MON#6" the value 6 is over the limit
                // of 5 occurrences of a weekday in a month; a plain weekday such as 6 has no '#'.
                if (match.Groups["DayOfWeek"].Value.Contains("#") &&
                    int.TryParse(match.Groups["DayOfWeek"].Value.Split('#').LastOrDefault(), out int result) && result > 5)
                    return CronResult.TooLargeWeekOffset;

                // Quartz throws for an expression it cannot parse; the catch logs that exception
                // and the method returns UnknownError.
                CronScheduleBuilder.CronSchedule(cronString).Build();
                return CronResult.CronOk;
            }
            catch (Exception ex)
            {
                Logger.LogWarning(ex,
                    $"Cron valid check resulted in the following {CronResult.UnknownError} response. Check the exception.");
            }

            return CronResult.UnknownError;
        }

        /// <summary>
        /// Group names match the constants in CronParser. Second and Year are optional, DayOfMonth
        /// allows L, W and ?, Month allows word characters for names, and DayOfWeek allows 0-7,
        /// names and '#'.
        /// </summary>
        public static readonly Regex Regex = new Regex(
            @"(?<Second>[\d\*\/\,\-]+)? *(?<Minute>[\d\*\/\,\-]+) +(?<Hour>[\d\*\/\,\-]+) +(?<DayOfMonth>[\dWL\*\?\/\,\-]+) +(?<Month>[\d\w\*\?\/\,\-]+) +(?<DayOfWeek>[0-7\w\#\*\?\/\,\-]+) ?(?<Year>[\d\*\?\/\,\-]+)?");

        /// <summary>
        /// The CronType helps the programmer encapsule the cron into one word instead of an entire expression.
        /// </summary>
        /// <param name="cron">
        /// The Chron expression.
        /// </param>
        /// <returns>
        /// CronType based on the expression.
        /// </returns>
        public static CronType? GetTypeFromCron(string cron)
        {
            var match = Regex.Match(cron);
            if (!match.Success)
                return null;
            var minuteString = match.Groups["Minute"].Value;
            var hourString = match.Groups["Hour"].Value;
            var monthString = match.Groups["Month"].Value;
            var daysOfMonth = match.Groups["DayOfMonth"].Value;
            var dayOfWeeks = match.Groups["DayOfWeek"].Value;
            var yearString = match.Groups["Year"].Value;
            
            // The first '/' found decides the type, checked from minute to year; a step in the
            // seconds field is not looked at, so "0 0/5 * * * ?" is Minutes.
            if(minuteString.Contains("/"))
                return CronType.Minutes;
            if(hourString.Contains("/"))
                return CronType.Hours;
            if(daysOfMonth.Contains("/"))
                return CronType.Daily;
            if(monthString.Contains("/"))
                return CronType.Monthly;
            if(yearString.Contains("/"))
                return CronType.Yearly;
            // Weekly needs a weekday other than "0" or "?" and a month of "0", "?" or "*", as in
            // "0 0 12 ? * 2". An absent Year group is an empty string, which is neither "0" nor
            // "?", so a string like "0 0 12 15 * ?" is Once; null comes only from a year of "0" or
            // "?".
            if (dayOfWeeks != "0" && dayOfWeeks != "?" && (monthString == "0" || monthString == "?" || monthString == "*"))
                return CronType.Weekly;
            if(yearString != "0" && yearString != "?")
                return CronType.Once;
            return null;
        }
        
        /// <summary>
        /// Returns a culture name such as "da-DK", which GetDescription passes to the description
        /// library as its locale.
        /// </summary>
        public static string GetLocale()
        {
            return Thread.CurrentThread.CurrentCulture.Name;
        }
    }
}

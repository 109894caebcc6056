// Stands in for the CronExpressionDescriptor package (ExpressionDescriptor.GetDescription and
// Options): describes a cron expression of 5 (minute to day of week), 6 (with seconds, Quartz) or
// 7 fields (with year) in English, or in Danish when Options.Locale is a Danish culture.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace CronExpressionDescriptor
{
    /// <summary>
    /// Only Verbose and Locale exist here, whereas the package's Options also has settings such as
    /// DayOfWeekStartIndexZero and Use24HourTimeFormat.
    /// </summary>
    public class Options
    {
        /// <summary>Also name the fields that match every value ("every hour, every day").</summary>
        public bool Verbose { get; set; }

        /// <summary>A culture name such as "da-DK" or "en-US"; anything but Danish gives English.</summary>
        public string Locale { get; set; }
    }

    public static class ExpressionDescriptor
    {
        private static readonly Regex Token = new Regex(@"^(\*|\?|L|LW|L-\d+|\d+W|\d+L|\w+L|\w+#\d+|[\w]+(-[\w]+)?(/\d+)?|\*/\d+)$", RegexOptions.IgnoreCase);
        private static readonly string[] MonthShort = { "JAN", "FEB", "MAR", "APR", "MAY", "JUN", "JUL", "AUG", "SEP", "OCT", "NOV", "DEC" };
        private static readonly string[] DayShort = { "SUN", "MON", "TUE", "WED", "THU", "FRI", "SAT" };

        private static readonly Dictionary<string, string[]> Phrases = new Dictionary<string, string[]>
        {
            // key: { English, Danish }
            ["At"] = new[] { "at {0}", "kl. {0}" },
            ["and"] = new[] { "and", "og" },
            ["through"] = new[] { "{0} through {1}", "{0} til {1}" },
            ["everySecond"] = new[] { "every second", "hvert sekund" },
            ["everyNSeconds"] = new[] { "every {0} seconds", "hvert {0}. sekund" },
            ["secondSingle"] = new[] { "at {0} seconds past the minute", "ved sekund {0}" },
            ["secondRange"] = new[] { "seconds {0} through {1} past the minute", "sekund {0} til {1}" },
            ["secondStart"] = new[] { "starting at {0} seconds past the minute", "fra sekund {0}" },
            ["everyMinute"] = new[] { "every minute", "hvert minut" },
            ["everyNMinutes"] = new[] { "every {0} minutes", "hvert {0}. minut" },
            ["minuteSingle"] = new[] { "at {0} minutes past the hour", "ved minut {0}" },
            ["minuteRange"] = new[] { "minutes {0} through {1} past the hour", "minut {0} til {1}" },
            ["minuteStart"] = new[] { "starting at {0} minutes past the hour", "fra minut {0}" },
            ["everyHour"] = new[] { "every hour", "hver time" },
            ["everyNHours"] = new[] { "every {0} hours", "hver {0}. time" },
            ["hourSingle"] = new[] { "at {0}", "kl. {0}" },
            ["hourRange"] = new[] { "between {0} and {1}", "mellem {0} og {1}" },
            ["hourStart"] = new[] { "starting at {0}", "fra {0}" },
            ["everyDay"] = new[] { "every day", "hver dag" },
            ["everyNDays"] = new[] { "every {0} days", "hver {0}. dag" },
            ["domSingle"] = new[] { "on day {0} of the month", "på dag {0} i måneden" },
            ["domRange"] = new[] { "between day {0} and {1} of the month", "mellem dag {0} og {1} i måneden" },
            ["domStart"] = new[] { "starting on day {0} of the month", "fra dag {0} i måneden" },
            ["lastDay"] = new[] { "on the last day of the month", "på den sidste dag i måneden" },
            ["lastWeekday"] = new[] { "on the last weekday of the month", "på den sidste hverdag i måneden" },
            ["daysBeforeLast"] = new[] { "{0} days before the last day of the month", "{0} dage før den sidste dag i måneden" },
            ["nearestWeekday"] = new[] { "on the weekday nearest day {0} of the month", "på hverdagen nærmest dag {0} i måneden" },
            ["everyNDaysOfWeek"] = new[] { "every {0} days of the week", "hver {0}. ugedag" },
            ["dowSingle"] = new[] { "only on {0}", "kun {0}" },
            ["dowRange"] = new[] { "{0} through {1}", "{0} til {1}" },
            ["dowStart"] = new[] { "starting on {0}", "fra {0}" },
            ["lastDow"] = new[] { "on the last {0} of the month", "den sidste {0} i måneden" },
            ["nthDow"] = new[] { "on the {1} {0} of the month", "den {1} {0} i måneden" },
            ["everyNMonths"] = new[] { "every {0} months", "hver {0}. måned" },
            ["monthSingle"] = new[] { "only in {0}", "kun i {0}" },
            ["monthRange"] = new[] { "{0} through {1}", "{0} til {1}" },
            ["monthStart"] = new[] { "starting in {0}", "fra {0}" },
            ["everyNYears"] = new[] { "every {0} years", "hvert {0}. år" },
            ["everyMonth"] = new[] { "every month", "hver måned" },
            ["everyYear"] = new[] { "every year", "hvert år" },
            ["yearSingle"] = new[] { "only in {0}", "kun i {0}" },
            ["yearRange"] = new[] { "{0} through {1}", "{0} til {1}" },
            ["yearStart"] = new[] { "starting in {0}", "fra {0}" },
            ["ordinals"] = new[] { "first,second,third,fourth,fifth", "første,anden,tredje,fjerde,femte" }
        };

        public static string GetDescription(string expression, Options options)
        {
            if (string.IsNullOrWhiteSpace(expression)) throw new MissingFieldException("Field 'expression' not found.");
            var parts = expression.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length < 5 || parts.Length > 7)
                throw new FormatException($"Error: Expression has {parts.Length} parts. Exactly 5, 6, or 7 parts are required.");
            foreach (var part in parts.SelectMany(p => p.Split(',')))
            {
                if (!Token.IsMatch(part)) throw new FormatException($"Error: '{part}' is not a valid cron value.");
            }

            var hasSeconds = parts.Length >= 6;
            // Weekday numbers count from 0 (Sunday) only in 5-field expressions and from 1 in 6-
            // or 7-field ones; the package does not choose by field count but follows its
            // DayOfWeekStartIndexZero option.
            var fields = new Describer(options ?? new Options(), !hasSeconds);
            var second = hasSeconds ? parts[0] : "0";
            var offset = hasSeconds ? 1 : 0;
            var year = parts.Length == 7 ? parts[6] : "*";
            var segments = new List<string>();
            segments.AddRange(fields.Time(second, parts[offset], parts[offset + 1]));
            segments.Add(fields.DayOfMonth(parts[offset + 2]));
            segments.Add(fields.DayOfWeek(parts[offset + 4]));
            segments.Add(fields.Month(parts[offset + 3]));
            segments.Add(fields.Year(year));
            var text = string.Join(", ", segments.Where(s => !string.IsNullOrEmpty(s)));
            return text.Length == 0 ? text : char.ToUpper(text[0]) + text.Substring(1);
        }

        private static readonly Dictionary<string, string> EveryOne = new Dictionary<string, string>
        {
            ["everyNSeconds"] = "everySecond", ["everyNMinutes"] = "everyMinute", ["everyNHours"] = "everyHour",
            ["everyNDays"] = "everyDay", ["everyNDaysOfWeek"] = "everyDay", ["everyNMonths"] = "everyMonth", ["everyNYears"] = "everyYear"
        };

        private static bool IsWild(string field) => field == "*" || field == "?";

        private static bool IsNumber(string field) => field.All(char.IsDigit) && field.Length > 0;

        private class Describer
        {
            private readonly Options _options;
            private readonly int _language;
            private readonly bool _dayOfWeekFromZero;

            public Describer(Options options, bool dayOfWeekFromZero)
            {
                _options = options;
                // Only English and Danish phrases exist here, and any other locale falls back to
                // English; the package has translations for many more languages.
                _language = (options.Locale ?? string.Empty).StartsWith("da", StringComparison.OrdinalIgnoreCase) ? 1 : 0;
                _dayOfWeekFromZero = dayOfWeekFromZero;
            }

            private string P(string key, params object[] args) => string.Format(Phrases[key][_language], args);

            private CultureInfo Culture => CultureInfo.GetCultureInfo(_language == 1 ? "da-DK" : "en-US");

            public IEnumerable<string> Time(string second, string minute, string hour)
            {
                if (IsNumber(second) && IsNumber(minute) && IsNumber(hour))
                {
                    // Times are always 24-hour here (for example "at 14:05"), whereas the package
                    // writes English times as 12-hour with AM or PM unless Use24HourTimeFormat is
                    // set.
                    var time = $"{int.Parse(hour):00}:{int.Parse(minute):00}" + (second == "0" ? "" : $":{int.Parse(second):00}");
                    return new[] { P("At", time) };
                }

                var result = new List<string>();
                if (second == "*") result.Add(P("everySecond"));
                else if (second != "0") result.Add(Field(second, "everyNSeconds", "secondSingle", "secondRange", "secondStart", v => v));

                if (minute == "*")
                {
                    if (second == "0" || _options.Verbose) result.Add(P("everyMinute"));
                }
                else if (minute == "0" && second == "0")
                {
                    // On the hour: the hour field alone tells when.
                    if (hour == "*")
                    {
                        result.Add(P("everyHour"));
                        return result;
                    }
                }
                else result.Add(Field(minute, "everyNMinutes", "minuteSingle", "minuteRange", "minuteStart", v => v));

                if (hour == "*")
                {
                    if (_options.Verbose) result.Add(P("everyHour"));
                }
                else if (IsNumber(hour)) result.Add(P("hourRange", HourName(hour), HourName(hour, 59)));
                else result.Add(Field(hour, "everyNHours", "hourSingle", "hourRange", "hourStart", h => HourName(h)));

                return result;
            }

            private static string HourName(string hour, int minute = 0) => $"{int.Parse(hour):00}:{minute:00}";

            public string DayOfMonth(string field)
            {
                if (IsWild(field)) return _options.Verbose ? P("everyDay") : null;
                if (field.Equals("L", StringComparison.OrdinalIgnoreCase)) return P("lastDay");
                if (field.Equals("LW", StringComparison.OrdinalIgnoreCase)) return P("lastWeekday");
                if (field.StartsWith("L-", StringComparison.OrdinalIgnoreCase)) return P("daysBeforeLast", field.Substring(2));
                if (field.EndsWith("W", StringComparison.OrdinalIgnoreCase)) return P("nearestWeekday", field.TrimEnd('W', 'w'));
                return Field(field, "everyNDays", "domSingle", "domRange", "domStart", v => v);
            }

            public string DayOfWeek(string field)
            {
                if (IsWild(field)) return null;
                if (field.EndsWith("L", StringComparison.OrdinalIgnoreCase) && field.Length > 1)
                    return P("lastDow", DayName(field.Substring(0, field.Length - 1)));
                if (field.Contains("#"))
                {
                    var pieces = field.Split('#');
                    var ordinals = Phrases["ordinals"][_language].Split(',');
                    var n = int.Parse(pieces[1]);
                    return P("nthDow", DayName(pieces[0]), n >= 1 && n <= ordinals.Length ? ordinals[n - 1] : pieces[1]);
                }

                return Field(field, "everyNDaysOfWeek", "dowSingle", "dowRange", "dowStart", DayName);
            }

            public string Month(string field) =>
                IsWild(field) ? null : Field(field, "everyNMonths", "monthSingle", "monthRange", "monthStart", MonthName);

            public string Year(string field) =>
                IsWild(field) ? null : Field(field, "everyNYears", "yearSingle", "yearRange", "yearStart", v => v);

            private string DayName(string value)
            {
                var index = Array.FindIndex(DayShort, d => d.Equals(value, StringComparison.OrdinalIgnoreCase));
                if (index < 0)
                {
                    index = int.Parse(value) - (_dayOfWeekFromZero ? 0 : 1);
                }

                return Culture.DateTimeFormat.GetDayName((System.DayOfWeek)((index % 7 + 7) % 7));
            }

            private string MonthName(string value)
            {
                var index = Array.FindIndex(MonthShort, m => m.Equals(value, StringComparison.OrdinalIgnoreCase));
                return Culture.DateTimeFormat.GetMonthName(index >= 0 ? index + 1 : int.Parse(value));
            }

            /// <summary>
            /// Describes a field built from lists, ranges and steps: "a/n", "a-b/n", "a-b", "a,b,c" or "a".
            /// </summary>
            private string Field(string field, string everyN, string single, string range, string start, Func<string, string> name)
            {
                if (field.Contains(","))
                {
                    var items = field.Split(',').Select(item => item.Contains("-")
                        ? P("through", name(item.Split('-')[0]), name(item.Split('-')[1]))
                        : name(item)).ToList();
                    var joined = items.Count == 1
                        ? items[0]
                        : string.Join(", ", items.Take(items.Count - 1)) + " " + P("and") + " " + items.Last();
                    return P(single, joined);
                }

                if (field.Contains("/"))
                {
                    var pieces = field.Split('/');
                    var step = pieces[1] == "1" ? P(EveryOne[everyN]) : P(everyN, pieces[1]);
                    if (pieces[0].Contains("-")) return step + ", " + Field(pieces[0], everyN, single, range, start, name);
                    if (IsWild(pieces[0]) || pieces[0] == "0" || pieces[0] == "1" && (everyN == "everyNDays" || everyN == "everyNMonths")) return step;
                    return step + ", " + P(start, name(pieces[0]));
                }

                if (field.Contains("-"))
                {
                    var pieces = field.Split('-');
                    return P(range, name(pieces[0]), range == "hourRange" ? HourName(pieces[1], 59) : name(pieces[1]));
                }

                return P(single, name(field));
            }
        }
    }
}

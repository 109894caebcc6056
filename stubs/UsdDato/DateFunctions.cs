// Stand-in for the maker's UsdDato date library, which no registry serves: DateFunctions.RelativeDate,
// as the move-in and move-out guides call it. The real date-code format is not at hand; the one
// below is this stand-in's own.
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace UsdDato
{
    /// <summary>
    /// Relative dates from a date code (the TagTekst of a running-days code), read left to right:
    /// "[+|-]n" followed by D (days), U (weeks), M (months) or Å/A (years), and "SM" for the last
    /// day of the month. Example: "SM+8D" is the 8th of the next month. An empty code keeps the
    /// date.
    /// </summary>
    public class DateFunctions
    {
        private static readonly Regex Term = new Regex(@"\G\s*(?:(SM)|([+-]?\d+)\s*([DUMÅA]))", RegexOptions.IgnoreCase);

        public DateTime RelativeDate(DateTime dato, string datecode)
        {
            var code = (datecode ?? string.Empty).Trim();
            var pos = 0;
            while (pos < code.Length)
            {
                var m = Term.Match(code, pos);
                if (!m.Success)
                    throw new FormatException("Ugyldig datokode '" + datecode + "'");
                pos = m.Index + m.Length;
                if (m.Groups[1].Success)
                {
                    dato = new DateTime(dato.Year, dato.Month, DateTime.DaysInMonth(dato.Year, dato.Month), dato.Hour, dato.Minute, dato.Second);
                    continue;
                }
                var n = int.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture);
                switch (char.ToUpperInvariant(m.Groups[3].Value[0]))
                {
                    case 'D':
                        dato = dato.AddDays(n);
                        break;
                    case 'U':
                        dato = dato.AddDays(7 * n);
                        break;
                    case 'M':
                        dato = dato.AddMonths(n);
                        break;
                    default:
                        dato = dato.AddYears(n);
                        break;
                }
            }
            return dato;
        }
    }
}

using System;
using System.Globalization;

namespace KonvBririZaToolbox.Db
{
   /// <summary>
   /// Builds SQL literals by text, using invariant-style separators that do not depend on the
   /// thread culture.
   /// </summary>
   public class SqlHelper
    {
        #region ConvertToSqlString

        public static string ConvertToSqlString(object value)
        {
            if (value == null)
                return "NULL";

            // The match is on the exact type name, so double, int, bool and others fall back to
            // the invariant culture's ToString, which writes a double's decimal separator as ".".
            switch (value.GetType().ToString())
            {
                case "System.DateTime":
                    return DateTimeToSqlString(Convert.ToDateTime(value));
                case "System.String":
                    return StringToSqlString(value);
                case "System.Decimal":
                    return DecimalToSqlString(value);
                case "System.Single":
                   return FloatToSqlString(value);
                default:
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        static private String FloatToSqlString(object value)
        {
            
            if (value == null)
                return "NULL";

            // Convert to float and then string.
            var convertedValue = (float)Convert.ChangeType(value, typeof(float));
            // The separator is forced to "." so that, for example, 1,5 in a Danish culture becomes
            // 1.5 and not 1,5.
            var nfi = new NumberFormatInfo {NumberDecimalSeparator = "."};

            return convertedValue.ToString(nfi);
        }

        static private string DecimalToSqlString(object value)
        {
            if (value == null)
                return "NULL";

            // Convert to decimal and then string.
            decimal convertedValue = (decimal)Convert.ChangeType(value, typeof(decimal));
            NumberFormatInfo nfi = new NumberFormatInfo();
            nfi.NumberDecimalSeparator = ".";

            return convertedValue.ToString(nfi);
        }

        static private String StringToSqlString(object value)
        {
            if (value == null)
                return "NULL";
            else
            {
                String stringValue = value.ToString();
                // Doubling single quotes keeps the value inside the literal: O'Brien becomes
                // 'O''Brien'.
                stringValue = stringValue.Replace("'", "''");
                return "'" + stringValue + "'";
            }
        }

        private static string DateTimeToSqlString(DateTime value)
        {
            // Style 121 parses yyyy-mm-dd hh:mi:ss.mmm; the milliseconds are padded to three
            // digits, since SQL Server reads ".5" as 500 ms.
            return string.Format("convert(DateTime, '{0}-{1}-{2} {3}:{4}:{5}.{6:000}', 121)",value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second, value.Millisecond);
        }

        #endregion

    }
}

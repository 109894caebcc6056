/*
 * Extension overloads read a typed column value from a SqlDataReader or a DataRow, by index or by
 * name, and return default(T), or the given default, when the value is DB null. The reader
 * overloads let a bad column or a type mismatch throw to the caller. Example:
 * SafeGet<string>("Navn", "") on a NULL column returns ""; with no default, it returns null.
 */
using System.Data;
using System.Data.SqlClient;

namespace KonvBririZaToolbox.Db
{
    public static class SqlExtension
    {
        public static T SafeGet<T>(this SqlDataReader reader, int col)
        {
            // GetFieldValue<T> needs T to match the column's type; IsDBNull is checked first
            // because reading a NULL this way throws.
            return !reader.IsDBNull(col) ? reader.GetFieldValue<T>(col) : default;
        }

        public static T SafeGet<T>(this SqlDataReader reader, string nameOfColumn)
        {
            // GetOrdinal throws for an unknown column name, and that exception is not caught here.
            int i = reader.GetOrdinal(nameOfColumn);

            return !reader.IsDBNull(i) 
                ? reader.GetFieldValue<T>(i) 
                : default;
        }

        public static T SafeGet<T>(this SqlDataReader reader, int col, T defaultValue)
        {
            return !reader.IsDBNull(col) 
                ? reader.GetFieldValue<T>(col) 
                : defaultValue;
        }

        public static T SafeGet<T>(this SqlDataReader reader, string nameOfColumn, T defaultValue)
        {
            int i = reader.GetOrdinal(nameOfColumn);

            return !reader.IsDBNull(i) 
                ? reader.GetFieldValue<T>(i) 
                : defaultValue;
        }

        /// <summary>
        /// The DataRow overloads also turn a bad column or cast error into default, or into the
        /// given defaultValue.
        /// </summary>
        public static T SafeGet<T>(this DataRow row, int col)
        {
            try
            {
                // Field<T> casts the stored value; reading an int column as string throws
                // InvalidCastException, which the catch turns into default.
                return !row.IsNull(col) 
                    ? row.Field<T>(col) 
                    : default;
            }
            catch
            {
                return default;
            }
        }

        public static T SafeGet<T>(this DataRow row, string nameOfColumn)
        {
            try
            {
                return !row.IsNull(nameOfColumn) 
                    ? row.Field<T>(nameOfColumn) 
                    : default;
            }
            catch
            {
                return default;
            }
        }

        public static T SafeGet<T>(this DataRow row, int col, T defaultValue)
        {
            try
            {
                return !row.IsNull(col) 
                    ? row.Field<T>(col) 
                    : defaultValue;
            }
            catch
            {
                return defaultValue;
            }
        }

        public static T SafeGet<T>(this DataRow row, string nameOfColumn, T defaultValue)
        {
            try
            {
                return !row.IsNull(nameOfColumn) 
                    ? row.Field<T>(nameOfColumn) 
                    : defaultValue;
            }
            catch
            {
                return defaultValue;

            }
        }
    }
}

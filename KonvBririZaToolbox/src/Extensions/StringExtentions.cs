using System;

namespace KonvBririZaToolbox.Extensions
{
    public static class StringExtentions
    {
        public const string JaStreng = "J";
        public const string NejStreng = "N";

        /// <summary>
        /// Null, empty and whitespace-only strings all become null. Any other string is returned
        /// unchanged and is not trimmed.
        /// </summary>
        public static string WhiteSpaceToNull(this string streng)
        {
            return string.IsNullOrWhiteSpace(streng) ? null : streng;
        }

        public static string WhiteSpaceToDefault(this string streng, string @default)
        {
            return (streng.WhiteSpaceToNull()) ?? @default;
        }

        /// <summary>
        /// Konverterer en J/N streng til en boolean.
        /// Passer strengen ikke på "J" eller "N" returneres true.
        /// </summary>
        public static bool JaNejStrengTilBoolean(this string jaNejStreng)
        {
            // Null or unrecognised input gives true. Example: "x" → true, "n" → false.
            return jaNejStreng.JaNejStrengTilNullableBoolean() ?? true;
        }

        /// <summary>
        /// Konverterer en J/N streng til en boolean.
        /// Passer strengen ikke på "J" eller "N" returneres false.
        /// </summary>
        public static bool NejJaStrengTilBoolean(this string jaNejStreng)
        {
            // Null or unrecognised input gives false, which is the reverse default of
            // JaNejStrengTilBoolean.
            return jaNejStreng.JaNejStrengTilNullableBoolean() ?? false;
        }
        /// <summary>
        /// Konverterer en J/N streng til en boolean.
        /// Passer strengen ikke på "J" eller "N" returneres null.
        /// </summary>
        public static bool? JaNejStrengTilNullableBoolean(this string jaNejStreng)
        {
            // The comparison ignores case and accepts null, so "j" matches and null falls through
            // to return null.
            if (string.Compare(jaNejStreng, JaStreng, StringComparison.OrdinalIgnoreCase) == 0)
                return true;
            if (string.Compare(jaNejStreng, NejStreng, StringComparison.OrdinalIgnoreCase) == 0)
                return false;
            return null;
        }

        /// <summary>
        /// Omdanner en boolean til en "J"/"N" streng
        /// </summary>
        public static string BooleanTilJaNejStreng(this bool b)
        {
            return b ? JaStreng : NejStreng;
        }

        /// <summary>
        /// Omdanner en nullable boolean til den tilsvarende "J" eller "N" streng
        /// </summary>
        public static string NullableBooleanTilNejJaStreng(this bool? b)
        {
            // Null maps to "N" here. NullableBooleanTilJaNejStreng maps null to "J" instead.
            if (!b.HasValue)
                return NejStreng;
            return !b.Value ? NejStreng : JaStreng;
        }

        /// <summary>
        /// Null maps to "J", the mirror of NullableBooleanTilNejJaStreng.
        /// </summary>
        public static string NullableBooleanTilJaNejStreng(this bool? b)
        {
            if (!b.HasValue)
                return JaStreng;
            return !b.Value ? NejStreng : JaStreng;
        }

        public static bool ErGyldigJaNejStreng(this string jaNejStreng)
        {
            return (jaNejStreng != null && JaStreng.Equals(jaNejStreng, StringComparison.OrdinalIgnoreCase)) ||
                   (jaNejStreng != null && NejStreng.Equals(jaNejStreng, StringComparison.OrdinalIgnoreCase));
        }
    }
}

using System.Text.RegularExpressions;

namespace PritaRen
{
    public static class SearchHelper
    {
        /// <summary>
        /// Turns a file pattern such as "*.txt" or "a?.csv" into a regular expression for the whole
        /// name; an empty pattern matches every name.
        /// </summary>
        public static string WildCardToRegular(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return ".*";
            }

            return "^" + Regex.Escape(value).Replace("\\?", ".").Replace("\\*", ".*") + "$";
        }
    }
}

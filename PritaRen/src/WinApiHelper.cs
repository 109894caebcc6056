using System;
using System.Text;

namespace PritaRen
{
    public static class WinApiHelper
    {
        /// <summary>
        /// The message of the exception followed by those of all its inner exceptions, one a line.
        /// </summary>
        public static string FlattenException(this Exception exception)
        {
            var text = new StringBuilder();
            for (var e = exception; e != null; e = e.InnerException)
            {
                text.AppendLine(e.Message);
            }

            return text.ToString().TrimEnd();
        }
    }
}

using System.IO;
using System.Linq;

namespace PritaRen
{
    public static class PathHelper
    {
        // The characters Windows refuses in a file name, whatever the system the code runs on.
        private static readonly char[] InvalidFileNameChars =
            Path.GetInvalidFileNameChars().Union(new[] { '<', '>', ':', '"', '/', '\\', '|', '?', '*' }).ToArray();

        /// <summary>
        /// Replaces each character a file name cannot hold, such as ':' in a time, with replacementChar.
        /// </summary>
        public static string FixFileName(string fileName, char replacementChar)
        {
            return new string(fileName.Select(c => InvalidFileNameChars.Contains(c) ? replacementChar : c).ToArray());
        }
    }
}

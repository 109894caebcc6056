/*
 * Changes the case of a single char with the invariant culture, by going through a one-character
 * string and taking its first char.
 */
namespace PritaRen
{
    public static class CharHelper
    {
        public static char ToUpperInvariant(this char input)
        {
            return input.ToString().ToUpperInvariant()[0];
        }

        public static char ToLowerInvariant(this char input)
        {
            return input.ToString().ToLowerInvariant()[0];
        }
    }
}

// Stand-in for the maker's KeyFileValidator library (the licence key check). The real key
// derivation is the maker's and is not available: this stand-in never yields a key that matches,
// so every licence check that compares against it stays refused.
using System;

namespace KeyFileValidator
{
    public static class KeyValidator
    {
        /// <summary>
        /// Returns a new random value on every call, so no supplied key can ever equal it.
        /// </summary>
        public static string EnCryptString(string debitor, string serviceNr, string productKey)
        {
            return Guid.NewGuid().ToString("N");
        }
    }
}

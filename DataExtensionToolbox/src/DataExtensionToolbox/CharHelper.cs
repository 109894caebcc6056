/*
 * Changes the case of a single character with invariant culture, going through a one-character
 * string and taking its first character.
 */
using System;

// ReSharper disable once CheckNamespace
namespace DataExtensionToolbox
{
    public static class CharHelper
    {
        public static char ToUpperInvariant(this char input) => input.ToString().ToUpperInvariant()[0];
        public static char ToLowerInvariant(this char input) => input.ToString().ToLowerInvariant()[0];
    }
}

/*
 * Lists every value of an enum type T, typed as T.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PritaRen
{
    public static class EnumHelper
    {
        public static IEnumerable<T> GetValues<T>()
        {
            // Enum.GetValues throws ArgumentException when T is not an enum.
            return Enum.GetValues(typeof(T)).Cast<T>();
        }
    }
}

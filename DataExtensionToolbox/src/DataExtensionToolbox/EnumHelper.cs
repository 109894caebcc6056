/*
 * Lists every value of enum type T, cast to T; Enum.GetValues throws ArgumentException when T
 * isn't an enum.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataExtensionToolbox
{
    public static class EnumHelper
    {
        public static IEnumerable<T> GetValues<T>() => Enum.GetValues(typeof(T)).Cast<T>();
    }
}

/*
 * Conversion and comparison extensions for collections. They copy non-generic collections into
 * typed lists, filter out nulls, and check set-style equality using LINQ Except.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DataExtensionToolbox
{
    public static class ListHelpers
    {
        /// <summary>
        /// Presizes the list to Count; Cast throws InvalidCastException if an element isn't a T.
        /// </summary>
        public static List<T> CollectionToList<T>(this ICollection other)
        {
            var list = new List<T>(other.Count);
            list.AddRange(other.Cast<T>());

            return list;
        }

        public static IDictionary<TKey, TValue> ToDictionary<TKey, TValue>(this IList<KeyValuePair<TKey, TValue>> valuePairs)
        {
            return valuePairs.ToDictionary(x => x.Key, x => x.Value);
        }

        /// <summary>
        /// Cast&lt;T&gt; unboxes each remaining T? to T, so the result holds plain values.
        /// </summary>
        public static IEnumerable<T> TakeNotNull<T>(this IEnumerable<T?> list) where T : struct =>
            list.Where(s => s.HasValue).Cast<T>();

        public static IEnumerable<T> TakeNotNull<T>(this IEnumerable<T> list) where T : class =>
            list.Where(s => s != null).Cast<T>();

        public static ICollection ToCollection<T>(this IEnumerable<T> list) =>
            new Collection<T>(list.ToList());

        /// <summary>
        /// True when every item of searchFor appears in searchIn; Except treats both as sets, so
        /// [1,1,2] against [2,1] is true.
        /// </summary>
        public static bool ContainsTheSameItemsAs<T>(this IEnumerable<T> searchFor, IEnumerable<T> searchIn) =>
            !searchFor.Except(searchIn).ToList().Any();

        /// <summary>
        /// Materialises both inputs once so lazy sequences aren't re-run, then checks both
        /// directions; [1,2] and [2,1,1] count as equal.
        /// </summary>
        public static bool IsEqualTo<T>(this IEnumerable<T> searchFor, IEnumerable<T> searchIn)
        {
            var searchForList = searchFor.ToList();
            var searchInList = searchIn.ToList();
            return ContainsTheSameItemsAs(searchForList, searchInList) &&
                   ContainsTheSameItemsAs(searchInList, searchForList);
        } 
    }
}

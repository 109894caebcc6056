/*
 * Extension helpers for converting between collection types, filtering out nulls and comparing
 * sequences as sets.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace PritaRen
{
    public static class ListHelpers
    {
        /// <summary>
        /// Cast throws InvalidCastException when an element is not a T.
        /// </summary>
        public static List<T> CollectionToList<T>(this ICollection other)
        {
            var list = new List<T>(other.Count);
            list.AddRange(other.Cast<T>());
            return list;
        }


        public static IDictionary<TKey, TValue> ToDictionary<TKey, TValue>(this IList<KeyValuePair<TKey, TValue>> valuePairs)
        {
            // Enumerable.ToDictionary throws ArgumentException on a duplicate key.
            return valuePairs.ToDictionary(x => x.Key, x => x.Value);
        }

        /// <summary>
        /// Drops null entries and unwraps the rest, turning for example {1, null, 3} into {1, 3}.
        /// </summary>
        public static IEnumerable<T> TakeNotNull<T>(this IEnumerable<T?> list) where T:struct 
        {
            return list.Where(s => s != null).Cast<T>();
        }

        public static IEnumerable<T> TakeNotNull<T>(this IEnumerable<T> list) where T : class
        {
            return list.Where(s => s != null);
        }

        public static ICollection ToCollection<T>(this IEnumerable<T> list)
        {
            return new Collection<T>(list.ToList());
        }

        /// <summary>
        /// Except works on distinct items, so this is true when every item of searchFor also
        /// appears in searchIn, whatever the counts. For example, {1, 1, 2} against {2, 1, 3} is
        /// true.
        /// </summary>
        public static bool ContainsTheSameItemsAs<T>(this IEnumerable<T> searchFor, IEnumerable<T> searchIn)
        {
            return !searchFor.Except(searchIn).ToList().Any();
        }

        /// <summary>
        /// Set equality in both directions, so counts and order are ignored: {1, 1, 2} equals {2,
        /// 1}. Both inputs are turned into lists first so that each sequence is enumerated only
        /// once.
        /// </summary>
        public static bool IsEqualTo<T>(this IEnumerable<T> searchFor, IEnumerable<T> searchIn)
        {
            var searchForList = searchFor.ToList();
            var searchInList = searchIn.ToList();

            return ContainsTheSameItemsAs(searchForList, searchInList) && ContainsTheSameItemsAs(searchInList, searchForList);
        }
    }
}

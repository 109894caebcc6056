/*
 * Keeps unique items in a private HashSet using T's equality, exposing it as an ISet and a
 * read-only collection. Nearly every member forwards to the HashSet; AddRange, UnionWith, the
 * collection constructor and the explicit ISet and ICollection Add members all route through Add.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace DataExtensionToolbox
{
    public partial class DistinctList<T> : ISet<T>, IReadOnlyCollection<T>, ISerializable, IDeserializationCallback
        where T : IEquatable<T>
    {
        /// <summary>
        /// The HashSet uses the default comparer, so equality follows T's Equals and GetHashCode.
        /// </summary>
        private readonly HashSet<T> _items;

        public DistinctList() => _items = new HashSet<T>();

        /// <summary>
        /// Chains to the parameterless constructor so _items exists before AddRange runs. AddRange
        /// calls Add before checking the running result, so items after a duplicate are still
        /// added.
        /// </summary>
        public DistinctList(IEnumerable<T> collection) : this() => AddRange(collection);

        /// <summary>
        /// Adds every new item; returns true only if every item was new.
        /// </summary>
        public bool AddRange(IEnumerable<T> collection) =>
            collection.Aggregate(true, (current, item) => Add(item) && current);

        public bool Remove(T item) => _items.Remove(item);

        public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();

        /// <summary>
        /// The explicit ICollection Add discards the bool that Add reports.
        /// </summary>
        void ICollection<T>.Add(T item) => Add(item);

        /// <summary>
        /// Like HashSet.UnionWith, every item not yet held is added.
        /// </summary>
        public void UnionWith(IEnumerable<T> other) => AddRange(other);

        /// <summary>
        /// These set operations change or compare _items directly, without passing through Add.
        /// </summary>
        public void IntersectWith(IEnumerable<T> other) => _items.IntersectWith(other);

        public void ExceptWith(IEnumerable<T> other) => _items.ExceptWith(other);

        public void SymmetricExceptWith(IEnumerable<T> other) => _items.SymmetricExceptWith(other);

        public bool IsSubsetOf(IEnumerable<T> other) => _items.IsSubsetOf(other);

        public bool IsSupersetOf(IEnumerable<T> other) => _items.IsSupersetOf(other);

        public bool IsProperSupersetOf(IEnumerable<T> other) => _items.IsProperSupersetOf(other);

        public bool IsProperSubsetOf(IEnumerable<T> other) => _items.IsProperSubsetOf(other);

        public bool Overlaps(IEnumerable<T> other) => _items.Overlaps(other);

        public bool SetEquals(IEnumerable<T> other) => _items.SetEquals(other);

        bool ISet<T>.Add(T item) => Add(item);

        public void Clear() => _items.Clear();

        public void CopyTo(T[] array, int arrayIndex) => _items.CopyTo(array, arrayIndex);

        /// <summary>
        /// Serialization writes the inner HashSet's data, and OnDeserialization has the HashSet
        /// rebuild its items from that data.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context) =>
            _items.GetObjectData(info, context);

        public void OnDeserialization(object sender) => _items.OnDeserialization(sender);

        public int Count => _items.Count;

        public bool IsReadOnly => false;
    }
}

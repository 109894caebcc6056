namespace DataExtensionToolbox
{
    public partial class DistinctList<T>
    {
        /// <summary>
        /// Adds the item unless an equal one is already held; returns false for a duplicate.
        /// </summary>
        public bool Add(T item) => _items.Add(item);

        public bool Contains(T item) => _items.Contains(item);
    }
}

// Stand-in for RepoDb's RepoDb.Interfaces.ICache (RepoDb is not served here): the cache a query
// result is kept in under its cache key, as DbConnectionExtension.ExecuteQueryAsync uses it.
namespace RepoDb.Interfaces
{
    public interface ICache
    {
        /// <summary>
        /// True and the value when the key holds an item that has not expired.
        /// </summary>
        bool TryGet<T>(string key, out T value);

        /// <summary>
        /// Keeps the value under the key for the given minutes.
        /// </summary>
        void Add<T>(string key, T value, int expirationInMinutes);
    }
}

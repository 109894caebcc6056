// Stand-in for RepoDb's RepoDb.DbConnectionExtension (RepoDb is not served here): the raw-SQL
// members DsOrm calls, handed on to Dapper.
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using RepoDb.Interfaces;

namespace RepoDb
{
    public static class DbConnectionExtension
    {
        /// <summary>
        /// Runs the query and maps each row to T. With a cache key and a cache, a kept result is
        /// returned without querying, and a new result is kept for cacheItemExpiration minutes.
        /// </summary>
        public static async Task<IEnumerable<T>> ExecuteQueryAsync<T>(this IDbConnection connection, string commandText,
            object param = null, CommandType? commandType = null, string cacheKey = null, int? cacheItemExpiration = 180,
            int? commandTimeout = null, IDbTransaction transaction = null, ICache cache = null,
            CancellationToken cancellationToken = default)
        {
            var useCache = cacheKey != null && cache != null;
            if (useCache && cache.TryGet(cacheKey, out IEnumerable<T> cached))
            {
                return cached;
            }

            var result = await connection.QueryAsync<T>(new CommandDefinition(commandText, param, transaction,
                commandTimeout, commandType, cancellationToken: cancellationToken)).ConfigureAwait(false);
            if (useCache)
            {
                cache.Add(cacheKey, result, cacheItemExpiration ?? 180);
            }

            return result;
        }

        /// <summary>
        /// Runs the command and returns the number of rows it affected.
        /// </summary>
        public static Task<int> ExecuteNonQueryAsync(this IDbConnection connection, string commandText,
            object param = null, CommandType? commandType = null, int? commandTimeout = null,
            IDbTransaction transaction = null, CancellationToken cancellationToken = default)
        {
            return connection.ExecuteAsync(new CommandDefinition(commandText, param, transaction, commandTimeout,
                commandType, cancellationToken: cancellationToken));
        }
    }
}

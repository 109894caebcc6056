/*
 * Thin extension wrappers over RepoDb's query calls on SqlConnection. Each one makes sure RepoDb's
 * SQL Server support is initialized before it passes its arguments through unchanged.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using RepoDb;
using RepoDb.Interfaces;

namespace PritaRen
{
    public static class DsOrm
    {
        /// <summary>
        /// Runs a query and maps each row to T. cacheKey, cacheItemExpiration and cache are handed
        /// to RepoDb's caching, and the expiration defaults to 180 when not given.
        /// </summary>
        public static Task<IEnumerable<T>> ExecuteQueryAsync<T>(this SqlConnection connection, string commandText,
            object param = null, CommandType? commandType = null, string cacheKey = null, int? cacheItemExpiration = 180, int? commandTimeout = null,
            IDbTransaction transaction = null, ICache cache = null, CancellationToken cancellationToken = default)
        {
            // RepoDb needs SqlServerBootstrap.Initialize before its SQL Server calls, and the flag
            // keeps it from being run again on later calls.
            if (!SqlServerBootstrap.IsInitialized)
            {
                SqlServerBootstrap.Initialize();
            }

            return DbConnectionExtension.ExecuteQueryAsync<T>(connection, commandText, param, commandType, cacheKey, cacheItemExpiration, commandTimeout, transaction, cache, cancellationToken);
        }

        /// <summary>
        /// Runs a command that returns no rows and yields the affected row count that RepoDb
        /// reports.
        /// </summary>
        public static Task<int> ExecuteNonQueryAsync(this SqlConnection connection, string commandText,
            object param = null, CommandType? commandType = null, int? commandTimeout = null, IDbTransaction transaction = null, CancellationToken cancellationToken = default)
        {
            if (!SqlServerBootstrap.IsInitialized)
            {
                SqlServerBootstrap.Initialize();
            }

            return DbConnectionExtension.ExecuteNonQueryAsync(connection, commandText,
                param, commandType, commandTimeout, transaction, cancellationToken);
        }
    }
}

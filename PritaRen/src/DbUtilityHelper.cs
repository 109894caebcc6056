/*
 * Builds a short "server_database" label from a SQL Server connection string.
 */
using System;
using System.Data.SqlClient;

namespace PritaRen
{
    public static class DbUtilityHelper
    {
        public static string GetDbName(string connectionString)
        {
            try
            {
                var dbInfo = new SqlConnectionStringBuilder(connectionString);
                // For example, Data Source "srv01" and Initial Catalog "Sales" give "srv01_Sales".
                return dbInfo.DataSource + "_" + dbInfo.InitialCatalog;
            }
            catch (Exception)
            {
                // A connection string that SqlConnectionStringBuilder cannot parse yields null
                // rather than an exception.
                return null;
            }
        }
    }
}

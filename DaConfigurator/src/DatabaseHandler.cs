/*
 * Builds a SQL Server connection string from values stored under one registry key, and makes a
 * name for a database entry by joining a server and a database name. DefaultSetup is the caller of
 * both methods.
 */
using Microsoft.Win32;
using System;
using System.Data.SqlClient;

namespace DaConfigurator
{
    class DatabaseHandler
    {
        public static string GetDatabaseName(string server, string database)
        {
            // Joins the two parts with an underscore, so server "SRV" and database "DB" give
            // "SRV_DB".
            return server + "_" + database;
        }
        public static SqlConnectionStringBuilder GetConnectionBuilderFromRegistry()
        {
            var builder = new SqlConnectionStringBuilder();
            try
            {
                using (var registryKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\WOW6432Node\\Valdafen System Design\\Drift"))
                {
                    // A missing key gives null, and DefaultSetup then skips the database step.
                    if (registryKey == null)
                        return null;
                    var server = registryKey.GetValue("DBSERVER");
                    if (server != null)
                        builder.DataSource = server as string;
                    var database = registryKey.GetValue("DBNAME");
                    if (database != null)
                        builder.InitialCatalog = database as string;
                    var integratedSecurity = registryKey.GetValue("INTEGRATED_SECURITY");
                    // Only the exact string "True" turns on integrated security. Any other string,
                    // and any value that is not a string, gives false.
                    if (integratedSecurity != null)
                        builder.IntegratedSecurity = integratedSecurity as string == "True";
                    // The user id and password are read only for SQL authentication.
                    if (!builder.IntegratedSecurity)
                    {
                        var userId = registryKey.GetValue("DBUSERID");
                        if (userId != null)
                            builder.UserID = userId as string;
                        var dbPassword = registryKey.GetValue("DBPASSWORD");
                        if (dbPassword is string encodedPassword)
                        {
                            // Missing Base64 padding is restored before decoding. A 10-character
                            // value has 10 % 4 = 2, so "==" is appended to reach 12 characters.
                            var mod4 = encodedPassword.Length % 4;
                            if (mod4 > 0) encodedPassword += new string('=', 4 - mod4);

                            builder.Password = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(encodedPassword));
                        }
                    }
                    return builder;
                }
            }
            catch
            {
                // Any failure, including a value that is not valid Base64, returns null rather
                // than a partly filled builder.
                return null;
            }
        }
    }
}

/*
 * Base class that keeps one connection string and gives subclasses query helpers. Each helper
 * opens a fresh SqlConnection from GetConnection, passes it to the matching static BririZaDatabase
 * method and disposes it when the call returns, so no connection is shared between calls. Two
 * helpers build a DataSet from XML text or from an XML file. The value converters forward to
 * BririZaDatabase unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Xml;
using System.Data;
using System.IO;
using System.Threading.Tasks;

namespace KonvBririZaToolbox.Db
{
    public class DbAware
    {
        public readonly string ConnectionString;
        /// <summary>
        /// With integrated set, Windows authentication is used and user and psw are ignored;
        /// otherwise both are placed in the string as given.
        /// </summary>
        public DbAware(string server, string database, string user, string psw, bool integrated = false)
        {
            ConnectionString = integrated 
                ? "Persist Security Info=False;Integrated Security=True;Initial Catalog=" + database + ";Data Source=" + server
                : "Persist Security Info=False;User ID=" + user + ";Password=" + psw + ";Initial Catalog=" + database + ";Data Source=" + server;
        }

        public DbAware(string connectionString)
        {
            ConnectionString = connectionString;
        }


        /// <summary>
        /// Returns a new, unopened connection on every call; the caller owns it and must dispose
        /// it.
        /// </summary>
        protected SqlConnection GetConnection()
        {
            return new SqlConnection(this.ConnectionString);
        }

        protected T DoSql<T>(string sql)
        {
            using (var connection = this.GetConnection())
            {
                return BririZaDatabase.DoSql<T>(connection, sql, true);
            }
        }

        protected List<T> GetData<T>(string sql, Func<SqlDataReader, T> readerfunction)
        {
            using (var connection = this.GetConnection())
            {
                return BririZaDatabase.GetData(connection, sql, readerfunction, true);
            }
        }

        /// <summary>
        /// The await inside the using keeps the connection undisposed until the read finishes;
        /// returning the task without awaiting would dispose it while the query still runs.
        /// </summary>
        protected async Task<List<T>> GetDataAsync<T>(string sql, Func<SqlDataReader, T> readerfunction)
        {
            using (var connection = this.GetConnection())
            {
                return await BririZaDatabase.GetDataAsync(connection, sql, readerfunction, true);
            }
        }

        protected XmlDocument GetDataAsXml(string sql)
        {
            using (var connection = this.GetConnection())
            {
                return BririZaDatabase.GetDataAsXml(connection, sql, true);
            }
        }

        protected DataSet GetDataSetFromXml(string xmlString)
        {
            var returnDataset = new DataSet();

            returnDataset.ReadXml(new StringReader(xmlString));
            
            return returnDataset;

        }

        /// <summary>
        /// Returns null rather than throwing when the file does not exist, so callers must check
        /// the result.
        /// </summary>
        protected DataSet GetDataSetFromXmlFile(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return null;
            }

            var returnDataset = new DataSet();

            XmlDocument document = new XmlDocument();
            // With no resolver, the load does not fetch external DTDs or entities the file refers
            // to; the parsed text is then read into the DataSet through OuterXml.
            document.XmlResolver = null;
            
            document.Load(fileName);

            returnDataset.ReadXml(new StringReader(document.OuterXml));

            return returnDataset;
        }

        protected int? GetIntValue(object value)
        {
            return BririZaDatabase.GetIntValue(value);
        }
        protected decimal? GetDecimalValue(object value)
        {
            return BririZaDatabase.GetDecimalValue(value);
        }
        protected DateTime? GetDatetimeValue(object value)
        {
            return BririZaDatabase.GetDatetimeValue(value);
        }
        protected DateTime? GetDatetimeValueFromInt(object value)
        {
            return BririZaDatabase.GetDatetimeValueFromInt(value);
        }
        protected T GetValue<T>(object value, T defaultValue)
        {
            return BririZaDatabase.GetValue<T>(value, defaultValue);
        }

        protected T GetValue<T>(object value)
        {
            return BririZaDatabase.GetValue<T>(value);
        }

    }
}

/*
 * Loads the stored workflow definition archives, either for a definition id or for a workflow
 * status id, through one parameterized query in LoadArchives. Each row whose archive column is not
 * NULL is parsed by ForrstatData.LoadFromStream. Database and parse errors propagate to the
 * caller. Both constructors call Initializer.RegisterEncoding before any archive is read.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using KonvBririZaToolbox.Db;
using KonvBririZaToolbox.Generel;

namespace KonvBririZaToolbox.BrReader
{
    /// <summary>
    /// Reads the stored workflow definition archives (ForrDef.ForrDefArkiv) and parses them.
    /// </summary>
    public class BrReader : DbAware
    {
        public BrReader(string server, string database, string user, string psw, bool integrated = false)
            : base(server, database, user, psw, integrated)
        {
            Initializer.RegisterEncoding();
        }

        public BrReader(string connectionString) : base(connectionString)
        {
            Initializer.RegisterEncoding();
        }

        /// <summary>
        /// The archives of the definition with that id; empty when there is none.
        /// </summary>
        public List<BrData> LoadById(int forrDefId)
        {
            // The query filters on the id, so the list holds at most the rows with that id and is
            // empty when there are none.
            return LoadArchives("SELECT ForrDefArkiv FROM ForrDef (NOLOCK) WHERE ForrDefId = @Id", forrDefId);
        }

        /// <summary>
        /// The archives of the definition a workflow status was made from.
        /// </summary>
        public List<BrData> LoadforrDefByForrStatId(int forrStatId)
        {
            // The status row leads to its definition through ForrDefId; an unknown status id gives
            // an empty list.
            return LoadArchives("SELECT d.ForrDefArkiv FROM ForrStat s (NOLOCK) JOIN ForrDef d (NOLOCK) ON d.ForrDefId = s.ForrDefId WHERE s.ForrStatId = @Id", forrStatId);
        }

        private List<BrData> LoadArchives(string sql, int id)
        {
            var result = new List<BrData>();
            using (var connection = GetConnection())
            using (var command = new SqlCommand(sql, connection))
            {
                // The id is always passed as the @Id parameter, which both queries share.
                command.Parameters.AddWithValue("Id", id);
                connection.Open();
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // NULL archives are skipped rather than parsed, so the list can be shorter
                        // than the number of rows.
                        if (reader.IsDBNull(0))
                            continue;
                        var data = new ForrstatData();
                        // The column stream is read to the end by LoadFromStream before the reader
                        // moves to the next row.
                        data.LoadFromStream(reader.GetStream(0));
                        result.Add(data);
                    }
                }
            }
            return result;
        }
    }
}

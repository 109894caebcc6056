/*
 * Looks up one row of the Kode table by its id and returns it as a Kode object. Each call opens
 * its own connection from the stored connection string and closes it when done, so Koder keeps no
 * open state between calls.
 */
using System.Data.SqlClient;

namespace KonvBririZaToolbox.Kode
{
    /// <summary>
    /// One row of the Kode table (code tables such as LEJERSTATUS or FORRETNINGSGANG).
    /// </summary>
    public class Kode
    {
        public int KodeId { get; set; }
        public string KodeTabel { get; set; }
        public int KodeTabelGruppe { get; set; }
        public string KodeTekst { get; set; }
        public string TagTekst { get; set; }
    }

    /// <summary>
    /// Reads codes from the Kode table of one database.
    /// </summary>
    public class Koder
    {
        private readonly string _connectionString;

        public Koder(string connectionString)
        {
            _connectionString = connectionString;
        }

        /// <summary>
        /// Returns null when no code has that id.
        /// </summary>
        public Kode GetKoderByKodeId(int kodeId)
        {
            using (var connection = new SqlConnection(_connectionString))
            using (var command = connection.CreateCommand())
            {
                // The id is passed as a parameter rather than written into the query text.
                command.Parameters.AddWithValue("KodeId", kodeId);
                command.CommandText = "SELECT KodeId, KodeTabel, KodeTabelGruppe, KodeTekst, TagTekst FROM Kode (NOLOCK) WHERE KodeId = @KodeId";
                connection.Open();
                using (var reader = command.ExecuteReader())
                {
                    if (!reader.Read())
                        return null;

                    // Null text columns become null and a null group becomes 0. The group is
                    // converted from whatever numeric type the column holds, while KodeId is read
                    // directly as an int.
                    return new Kode
                    {
                        KodeId = reader.GetInt32(0),
                        KodeTabel = reader.IsDBNull(1) ? null : reader.GetString(1),
                        KodeTabelGruppe = reader.IsDBNull(2) ? 0 : System.Convert.ToInt32(reader.GetValue(2)),
                        KodeTekst = reader.IsDBNull(3) ? null : reader.GetString(3),
                        TagTekst = reader.IsDBNull(4) ? null : reader.GetString(4)
                    };
                }
            }
        }
    }
}

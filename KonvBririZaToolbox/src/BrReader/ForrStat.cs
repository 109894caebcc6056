/*
 * Turns a lease-update row, a unit id, a tenant id, or company, property and unit numbers into new
 * ForrStat workflow rows, and reads back or overwrites the archive bytes those rows hold. The
 * public entry points reduce their input to unit numbers and hand off to CopyGuide, which copies
 * type, archive and definition from an earlier ForrStat row, or to CreateGuide, which stores
 * archive bytes supplied by the caller. Both insert inside one transaction, and a move-in first
 * adds a Lejer row. Source rows are found by resolving a definition id through sp_AktForrDef and
 * then taking the newest matching ForrStat by descending id: group 1 on the unit path and group 2
 * on the tenant path. Tenant numbers on a unit follow a parity rule that the checks rely on. An
 * odd highest number is a vacancy and an even one is a resident, so a move-in adds one to an odd
 * number and a move-out requires the even number given.
 */
using PritaRen;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using KonvBririZaToolbox.Kode;

namespace KonvBririZaToolbox.BrReader
{
    /// <summary>
    /// Creates move-in and move-out inspection workflows (ForrStat rows) for rental units, and
    /// reads and writes their stored archives. Every public method opens its own SqlConnection from
    /// the instance's own "DB" container and closes it before returning.
    /// </summary>
    public class ForrStat
    {
        /// <summary>
        /// Set once by a constructor and never changed afterwards. The registered factory reads it
        /// on every Create call, and CopyGuide passes it to each Koder it builds.
        /// </summary>
        private String _connectionString = String.Empty;
        /// <summary>
        /// Holds this instance's SqlConnection registration. Every method that talks to the
        /// database gets a new connection from it rather than sharing one.
        /// </summary>
        private readonly IoC _ioccontainer;

        /// <summary>
        /// With integrated set to true, user and psw are ignored and Windows authentication is
        /// used. Otherwise a SQL login string is built. The format arguments are reordered to fit
        /// each template. For example, server "s" and database "d" with integrated set give
        /// "...Initial Catalog=d;Data Source=s".
        /// </summary>
        private void DoconnectionString(String server, String database, String user, String psw, Boolean integrated = false)
        {
            _connectionString = integrated ?
                    string.Format("Persist Security Info=False;Integrated Security=True;Initial Catalog={1};Data Source={0}",
                        server,
                        database) :
                    string.Format("Persist Security Info=False;User ID={0};Password={1};Initial Catalog={2};Data Source={3}",
                        user,
                        psw,
                        database,
                        server);
        }

        /// <summary>
        /// Builds the connection string from its parts before registering the factory. The factory
        /// reads the field when Create is called, not when it is registered.
        /// </summary>
        public ForrStat(
            String server,
            String database,
            String user,
            String psw,
            Boolean integrated = false)
        {
            DoconnectionString(server, database, user, psw, integrated);

            // Each instance has its own container, so the factory reads this instance's
            // _connectionString and every Create call builds a new, unopened SqlConnection from it.
            _ioccontainer = new IoC { Name = "DB" };
            _ioccontainer.Register<SqlConnection>(b => new SqlConnection(_connectionString), false);
        }

        /// <summary>
        /// The given string is stored unchanged and used as is by every connection the container
        /// creates.
        /// </summary>
        public ForrStat(String connectionstring)
        {
            _connectionString = connectionstring;

            _ioccontainer = new IoC { Name = "DB" };
            _ioccontainer.Register<SqlConnection>(b => new SqlConnection(_connectionString), false);
        }

        /// <summary>
        /// Looks up the unit numbers (Sel, Afd, Lejemaal) of a lease-update row and returns the
        /// newest group-1 template id for that unit, with the fallback described at
        /// GetLatestArchiveId. Returns null when the row does not exist.
        /// </summary>
        public Int32? GetTemplateId(Int32 faellesOpdateringsLeasesId)
        {
            using (SqlConnection connection = _ioccontainer.Create<SqlConnection>())
            {
                using (SqlCommand command = connection.CreateCommand())
                {
                    command.Parameters.AddWithValue("FaellesOpdateringLeasesId", faellesOpdateringsLeasesId);
                    command.CommandText = @"
                    SELECT
                        Sel,
                        Afd,
                        Lejemaal
                    FROM FaellesOpdateringLeases (NOLOCK)
                    WHERE FaellesOpdateringLeasesId = @FaellesOpdateringLeasesId
                ";

                    connection.Open();
                    try
                    {
                        using (SqlDataReader reader = command.ExecuteReader())
                        {
                            if (!reader.Read())
                                return null;

                            // The three-number overload opens a second connection while this
                            // reader is still open. A NULL in any of the three columns makes
                            // GetInt32 throw instead of returning null.
                            return GetTemplateId(reader.GetInt32(0), reader.GetInt32(1), reader.GetInt32(2));
                        }
                    }
                    finally
                    {
                        // Runs even when the nested lookup throws, so this connection is closed
                        // before the exception leaves the method.
                        connection.Close();
                    }
                }
            }
        }
        /// <summary>
        /// Same lease-update lookup as GetTemplateId, but it returns the archive bytes of the
        /// newest group-1 ForrStat for the exact unit instead of its id. Returns null when the row
        /// is missing or no archive matches.
        /// </summary>
        public Byte[]? GetTemplate(Int32 faellesOpdateringsLeasesId)
        {
            using (SqlConnection connection = _ioccontainer.Create<SqlConnection>())
            {
                using (SqlCommand command = connection.CreateCommand())
                {
                    command.Parameters.AddWithValue("FaellesOpdateringLeasesId", faellesOpdateringsLeasesId);
                    command.CommandText = @"
                    SELECT
                        Sel,
                        Afd,
                        Lejemaal
                    FROM FaellesOpdateringLeases (NOLOCK)
                    WHERE FaellesOpdateringLeasesId = @FaellesOpdateringLeasesId
                ";

                    connection.Open();
                    try
                    {
                        using (SqlDataReader reader = command.ExecuteReader())
                        {
                            if (!reader.Read())
                                return null;

                            return GetTemplate(reader.GetInt32(0), reader.GetInt32(1), reader.GetInt32(2));
                        }
                    }
                    finally
                    {
                        connection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the unit's definition id through the LEJEMAAL path of GetForrDefId, then
        /// fetches the newest group-1 archive on exactly this unit. Unlike GetTemplateId, there is
        /// no fallback to property or company.
        /// </summary>
        public Byte[]? GetTemplate(Int32 selskabNr, Int32 ejendomNr, Int32 lejemaalNr)
        {
            using (SqlConnection connection = _ioccontainer.Create<SqlConnection>())
            {
                // The connection must be open before the helpers run: the GetLatestArchive helpers
                // return null on a connection that is not open, and GetForrDefId executes on it
                // directly.
                connection.Open();
                // If sp_AktForrDef yields no row, ExecuteScalar inside GetForrDefId returns null
                // and its Int32 cast throws, so this method throws instead of returning null.
                Byte[]? result = GetLatestArchive(connection, GetForrDefId(connection, selskabNr, ejendomNr, lejemaalNr), selskabNr, ejendomNr, lejemaalNr);
                connection.Close();
                return result;
            }
        }
        /// <summary>
        /// The definition is resolved through the tenant (the lejerNr overload), and the archive
        /// search takes group 2 to match it. It still matches only on company, property and unit.
        /// </summary>
        public Byte[]? GetTemplate(Int32 selskabNr, Int32 ejendomNr, Int32 lejemaalNr, Int32 lejerNr)
        {
            using (SqlConnection connection = _ioccontainer.Create<SqlConnection>())
            {
                connection.Open();
                Byte[]? result = GetLatestArchive(connection, GetForrDefId(connection, selskabNr, ejendomNr, lejemaalNr, lejerNr), selskabNr, ejendomNr, lejemaalNr, 2);
                connection.Close();
                return result;
            }
        }
        /// <summary>
        /// Resolves the definition through the tenant, then searches group 2 with the unit,
        /// property, company and any-row fallback. This is the lookup behind move-out copies when
        /// the caller gives no source id.
        /// </summary>
        public Int32? GetTemplateId(Int32 selskabNr, Int32 ejendomNr, Int32 lejemaalNr, Int32 lejerNr)
        {
            using (SqlConnection connection = _ioccontainer.Create<SqlConnection>())
            {
                connection.Open();
                var result = GetLatestArchiveId(connection, GetForrDefId(connection, selskabNr, ejendomNr, lejemaalNr, lejerNr), selskabNr, ejendomNr, lejemaalNr, 2);
                connection.Close();
                return result;
            }
        }
        /// <summary>
        /// The unit-level counterpart: definition through LEJEMAAL and search in group 1 with the
        /// same fallback chain. Move-in copies use it when no source id is passed.
        /// </summary>
        public Int32? GetTemplateId(Int32 selskabNr, Int32 ejendomNr, Int32 lejemaalNr)
        {
            using (SqlConnection connection = _ioccontainer.Create<SqlConnection>())
            {
                connection.Open();
                var result = GetLatestArchiveId(connection, GetForrDefId(connection, selskabNr, ejendomNr, lejemaalNr), selskabNr, ejendomNr, lejemaalNr, 1);
                connection.Close();
                return result;
            }
        }
        /// <summary>
        /// Reads the archive bytes from the newest group-1 ForrStat on the lease's unit and creates
        /// a new tenant and ForrStat that store them. If the lease row is missing, the template is
        /// null and CreateGuide then fails when it reads the absent row.
        /// </summary>
        public Int32 CreateIndflytGuide(Int32 faellesOpdateringsLeasesId, String bruger)
        {
            return CreateGuide(faellesOpdateringsLeasesId, bruger, GetTemplate(faellesOpdateringsLeasesId));
        }
        /// <summary>
        /// Unlike CreateIndflytGuide, this passes only the source ForrStat id. The SQL in CopyGuide
        /// then copies the archive, type and definition server-side.
        /// </summary>
        public Int32 CreateIndflytGuideCopy(Int32 faellesOpdateringsLeasesId, String bruger, Boolean onlyCreateGuide = false)
        {
            return CreateGuideCopy(faellesOpdateringsLeasesId, bruger, GetTemplateId(faellesOpdateringsLeasesId), onlyCreateGuide);
        }
        /// <summary>
        /// A null lejemaalId becomes 0. When no unit matches, all three numbers stay 0 and the
        /// chain continues with 0-0-0 rather than stopping here.
        /// </summary>
        public Int32 CreateIndflytGuideCopy(Int32? lejemaalId, DateTime inflyt, String bruger, Int32? forrstatcopyfromid = null, Boolean onlyCreateGuide = false)
        {
            LejerData result = GetLejemaal(lejemaalId.GetValueOrDefault());
            return CreateIndflytGuideCopy(result.SelskabNr, result.EjendomNr, result.LejemaalNr, inflyt, bruger, forrstatcopyfromid, onlyCreateGuide);
        }
        /// <summary>
        /// Returns company, property and unit numbers for a unit id. LejerNr is never set here and
        /// stays 0, and every field stays 0 when no row is found.
        /// </summary>
        private LejerData GetLejemaal(Int32 lejemaalId)
        {
            LejerData result = new LejerData();
            using (SqlConnection connection = _ioccontainer.Create<SqlConnection>())
            {
                using (SqlCommand command = connection.CreateCommand())
                {
                    // The Int32 id is formatted straight into the SQL text instead of being passed
                    // as a parameter.
                    command.CommandText = string.Format("select selskabNr, EjendomNr, LejemaalNr from lejemaal (NOLOCK) where lejemaalid = {0}", lejemaalId);

                    connection.Open();
                    SqlDataReader dbReader = command.ExecuteReader();

                    if (dbReader.Read())
                    {
                        result.SelskabNr = dbReader.GetInt32(0);
                        result.EjendomNr = dbReader.GetInt32(1);
                        result.LejemaalNr = dbReader.GetInt32(2);
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Like GetLejemaal but reads a Lejer row and also fills LejerNr. All four numbers are 0
        /// when the id matches nothing.
        /// </summary>
        private LejerData GetLejer(Int32 lejerId)
        {
            LejerData result = new LejerData();
            using (SqlConnection connection = _ioccontainer.Create<SqlConnection>())
            {
                using (SqlCommand command = connection.CreateCommand())
                {
                    command.CommandText = string.Format("select selskabNr, EjendomNr, LejemaalNr,  LejerNr from lejer (NOLOCK) where lejerid = {0}", lejerId);

                    connection.Open();
                    SqlDataReader dbReader = command.ExecuteReader();

                    if (dbReader.Read())
                    {
                        result.SelskabNr = dbReader.GetInt32(0);
                        result.EjendomNr = dbReader.GetInt32(1);
                        result.LejemaalNr = dbReader.GetInt32(2);
                        result.LejerNr= dbReader.GetInt32(3);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// A null lejerId becomes 0. The resolved tenant number is passed on, so CopyGuide can
        /// check that this tenant is the current resident.
        /// </summary>
        public Int32 CreateFraflytGuideCopy(Int32? lejerId, DateTime indflytDato, String bruger, Int32? forrstatcopyfromid = null, Boolean onlyCreateGuide = false)
        {
            LejerData result = GetLejer(lejerId.GetValueOrDefault());
            return CreateFraflytGuideCopy(result.SelskabNr, result.EjendomNr, result.LejemaalNr, result.LejerNr, indflytDato, bruger, forrstatcopyfromid, onlyCreateGuide);
        }
        /// <summary>
        /// A move-out copy for an existing resident. No new tenant is created, and the caller's
        /// source id wins over the group-2 template lookup. GetTemplateId and CopyGuide each open
        /// their own connection from the container.
        /// </summary>
        public Int32 CreateFraflytGuideCopy(Int32 selskabNr, Int32 ejendomNr, Int32 lejemaalNr, Int32 lejerNr, DateTime indflytDato, String bruger, Int32? forrstatcopyfromid, Boolean onlyCreateGuide = false)
        {
            using (SqlConnection connection = _ioccontainer.Create<SqlConnection>())
            {
                connection.Open();
                try
                {
                    // The template lookup may itself return null. CopyGuide then passes DBNull as
                    // the source, and the copied columns come out NULL.
                    forrstatcopyfromid = forrstatcopyfromid ?? GetTemplateId(selskabNr, ejendomNr, lejemaalNr, lejerNr);
                    // Putting indflytDato before lejerNr selects the CopyGuide overload that takes
                    // an Int32 tenant number, which is the move-out variant.
                    return CopyGuide(selskabNr, ejendomNr, lejemaalNr, indflytDato, lejerNr, bruger, forrstatcopyfromid, 1, onlyCreateGuide);
                }
                finally
                {
                    connection.Close();
                }
            }
        }
        /// <summary>
        /// A move-in copy: the source defaults to the unit's newest group-1 template. The new
        /// tenant gets a LejerStatus code from group 2.
        /// </summary>
        public Int32 CreateIndflytGuideCopy(Int32 selskabNr, Int32 ejendomNr, Int32 lejemaalNr, DateTime inflyt, String bruger, Int32? forrstatcopyfromid = null, Boolean onlyCreateGuide = false)
        {
            using (SqlConnection connection = _ioccontainer.Create<SqlConnection>())
            {
                connection.Open();
                try
                {
                    forrstatcopyfromid = forrstatcopyfromid ?? GetTemplateId(selskabNr, ejendomNr, lejemaalNr);
                    // This argument order, with bruger straight after the date, binds to the first
                    // CopyGuide overload, which creates the tenant.
                    return CopyGuide(selskabNr, ejendomNr, lejemaalNr, inflyt, bruger, forrstatcopyfromid, 2, onlyCreateGuide);
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Reads the unit numbers and the Indflyt date from the lease-update row and uses that date
        /// as the new tenant's IndflytDato.
        /// </summary>
        public Int32 CreateGuideCopy(Int32 faellesOpdateringsLeasesId, String bruger, Int32? forrstatcopyfromid, Boolean onlyCreateGuide = false)
        {
            using (SqlConnection connection = _ioccontainer.Create<SqlConnection>())
            {
                connection.Open();
                try
                {
                    using (SqlCommand command = connection.CreateCommand())
                    {
                        command.Parameters.AddWithValue("FaellesOpdateringLeasesId", faellesOpdateringsLeasesId);
                        command.CommandText = @"
                            SELECT 
                                Sel,
                                Afd,
                                Lejemaal,
                                Indflyt
                            FROM FaellesOpdateringLeases (NOLOCK)
                            WHERE FaellesOpdateringLeasesId = @FaellesOpdateringLeasesId;
                        ";
                        using (SqlDataReader dbreader = command.ExecuteReader())
                        {
                            // The result of Read is not checked. If the row is missing, GetInt32
                            // throws InvalidOperationException because no data is present.
                            dbreader.Read();
                            // CopyGuide opens a second connection while this reader is still open,
                            // so two connections are in use at once.
                            return CopyGuide(dbreader.GetInt32(0), dbreader.GetInt32(1), dbreader.GetInt32(2), dbreader.GetDateTime(3), bruger,
                                forrstatcopyfromid, 2, onlyCreateGuide);
                        }
                    }
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Same lease-update lookup as CreateGuideCopy, but it hands the caller's archive bytes to
        /// the number-based CreateGuide instead of a source id.
        /// </summary>
        public Int32 CreateGuide(Int32 faellesOpdateringsLeasesId, String bruger, Byte[] arkiv)
        {
            using (SqlConnection connection = _ioccontainer.Create<SqlConnection>())
            {
                connection.Open();
                
                try
                {
                    using (SqlCommand command = connection.CreateCommand())
                    {
                        command.Parameters.AddWithValue("FaellesOpdateringLeasesId", faellesOpdateringsLeasesId);
                        command.CommandText = @"
                            SELECT 
                                Sel,
                                Afd,
                                Lejemaal,
                                Indflyt
                            FROM FaellesOpdateringLeases (NOLOCK)
                            WHERE FaellesOpdateringLeasesId = @FaellesOpdateringLeasesId;
                        ";
                        using (SqlDataReader dbreader = command.ExecuteReader())
                        {
                            // As in CreateGuideCopy, a missing lease row surfaces as an exception
                            // from the first GetInt32 call.
                            dbreader.Read();
                            return CreateGuide(dbreader.GetInt32(0), dbreader.GetInt32(1), dbreader.GetInt32(2), dbreader.GetDateTime(3), bruger, arkiv);
                        }
                    }
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// A move-in. Unless onlyCreateGuide is set, it checks that the unit's highest tenant
        /// number is odd with a status in code group 1, then inserts tenant number plus one. It
        /// then inserts a ForrStat that copies ForretningsGang, ForrStatArkiv and ForrDefId from
        /// the source row. Both inserts share one transaction.
        /// </summary>
        public Int32 CopyGuide(Int32 selskabNr, Int32 ejendomNr, Int32 lejemaalNr, DateTime indflytDato, String bruger, Int32? forrstatcopyfromid, Int32 lejerstatus = 2, Boolean onlyCreateGuide = false)
        {
            using SqlConnection connection = _ioccontainer.Create<SqlConnection>();
            connection.Open();
            try
            {
                using SqlTransaction transaction = connection.BeginTransaction();
                using SqlCommand lejerCommand = connection.CreateCommand();
                using SqlCommand command = connection.CreateCommand();
                using SqlCommand forrCommand = connection.CreateCommand();
                // Set here because forrCommand runs in both branches. The other two commands are
                // only enlisted inside the branch that uses them.
                forrCommand.Transaction = transaction;

                Int32 lejerId = 0;
                Int32 lejerNr = 0;

                if (!onlyCreateGuide)
                {
                    #region Get Next Free LejerNr
                    command.Transaction = transaction;
                    // Takes only the highest tenant number and its status code. Lower numbers on
                    // the unit play no part in the checks.
                    command.CommandText = "select top 1 lejernr, lejerStatus from Lejer (NOLOCK) WHERE SelskabNr = @SelskabNr AND EjendomNr = @EjendomNr AND LejemaalNr = @LejemaalNr order by LejerNr desc";
                    command.Parameters.AddWithValue("SelskabNr", selskabNr);
                    command.Parameters.AddWithValue("EjendomNr", ejendomNr);
                    command.Parameters.AddWithValue("LejemaalNr", lejemaalNr);

                    SqlDataReader reader = command.ExecuteReader();
                    if (reader.Read())
                    {
                        Int32 foundLejerNr = reader.GetInt32(0);
                        // kodeId is the LejerStatus code of that highest tenant. Koder resolves it
                        // so its group can be checked.
                        Int32 kodeId = reader.GetInt32(1);
                        // Closed before anything else runs on this connection. Without MARS, a
                        // SqlConnection allows only one open reader, and lejerCommand would fail.
                        reader.Close();

                        // Hvis lejer er boende kan vi ikke lave et indflytningssyn
                        if (foundLejerNr % 2 == 1)
                        {
                            var koder = new Koder(_connectionString);
                            var foundTomgang = koder.GetKoderByKodeId(kodeId);
                            // An odd number alone is not enough: the status code must also be in
                            // group 1. Otherwise the exception shows the code's text.
                            if (foundTomgang.KodeTabelGruppe != 1)
                            {
                                throw new Exception(string.Format("Aktuelle Lejer '{0}-{1}-{2}-{3}{4}'skal være tomgang, aktuelt '{5}'", selskabNr, ejendomNr, lejemaalNr, foundLejerNr, Environment.NewLine, foundTomgang.KodeTekst));
                            }
                            // For example, a highest number of 5 with a group-1 status gives the
                            // new tenant 6, which by the parity rule is a resident number.
                            lejerNr = foundLejerNr + 1;
                        }
                        else
                        {
                            // Reached when the highest number is even, for example 4, meaning a
                            // resident still occupies the unit.
                            throw new Exception(string.Format("Aktuelle Lejer har ikke et tomgangslejernr.: '{0}-{1}-{2}-{3}'", selskabNr, ejendomNr, lejemaalNr, foundLejerNr));
                        }
                    }
                    else
                    {
                        // A unit with no Lejer rows at all cannot take a move-in through this
                        // path. CreateGuide, by contrast, lets that case through.
                        throw new Exception(string.Format("Der mangler en lejer på lejemål '{0}-{1}-{2}'", selskabNr, ejendomNr, lejemaalNr));
                    }
                    #endregion

                    #region Opret lejer i systemet

                    lejerCommand.Transaction = transaction;
                    lejerCommand.Parameters.AddWithValue("SelskabNr", selskabNr);
                    lejerCommand.Parameters.AddWithValue("EjendomNr", ejendomNr);
                    lejerCommand.Parameters.AddWithValue("LejemaalNr", lejemaalNr);
                    lejerCommand.Parameters.AddWithValue("LejerNr", lejerNr);
                    lejerCommand.Parameters.AddWithValue("IndflytDato", indflytDato);

                    // lejerstatus is formatted into the text as an integer and selects the first
                    // LejerStatus code of that group. OpkrMomsJN is copied from the unit's
                    // Momspligtig column.
                    lejerCommand.CommandText = string.Format(@"
                            INSERT INTO Lejer (SelskabNr, EjendomNr, LejemaalNr, IndflytDato, LejerNr, LejerStatus, OpkrMomsJN)
                            SELECT
                                @SelskabNr,
                                @EjendomNr,
                                @LejemaalNr,
                                @IndflytDato,
	                             @LejerNr,
	                            (
                                    SELECT top 1 KodeId
                                    FROM Kode (NOLOCK)
                                    WHERE KodeTabel = 'LejerStatus' AND KodeTabelGruppe = {0}
	                            ) LejerStatus,
	                            (
                                    SELECT top 1 Momspligtig
                                    FROM Lejemaal (NOLOCK)
                                    WHERE SelskabNr = @SelskabNr AND EjendomNr = @EjendomNr AND LejemaalNr = @LejemaalNr
	                            ) OpkrMomsJN;

                            SELECT SCOPE_IDENTITY();
                        ", lejerstatus);
                    // SCOPE_IDENTITY returns a numeric value, not an int, so Convert.ToInt32 is
                    // used where a plain unboxing cast would fail.
                    lejerId = Convert.ToInt32(lejerCommand.ExecuteScalar());
                    #endregion
                }

                #region Opret forretningssyn i systemet
                forrCommand.Parameters.AddWithValue("Bruger", bruger);
            
                if (onlyCreateGuide)
                {
                    // With onlyCreateGuide set, no tenant is created, so the fixed value -42 is
                    // stored as RecordId instead of a tenant id.
                    forrCommand.Parameters.AddWithValue("LejerId", -42);
                }
                else
                {
                    forrCommand.Parameters.AddWithValue("LejerId", lejerId);
                }
                // Local time, stored as both DatoOprettet and DatoRettet of the new row.
                forrCommand.Parameters.AddWithValue("Dato", DateTime.Now);
                // A null source becomes DBNull. Every subselect on ForrStatId = NULL then finds no
                // row, so ForretningsGang, ForrStatArkiv and ForrDefId are NULL in the new row.
                forrCommand.Parameters.AddWithValue("forrstatcopyfromid", (object)forrstatcopyfromid ?? DBNull.Value);
                // Allocates the new id through sp_GetNextId and inserts a row bound to table LEJER
                // with phase 0. The INSERT ... EXEC into @forrDef only works while the table
                // variable's columns match the procedure's result set.
                forrCommand.CommandText = @"
                            DECLARE @ForrStatId ForrStatId;
                            EXEC sp_GetNextId 'FORRSTAT', 1, @ForrStatId OUT;
                            DECLARE @ForrDefID int = (select forrdefid from forrstat (NOLOCK) where forrstatid = @forrstatcopyfromid);

                            -- This might break in the future, since the sp_AktForrDef uses SELECT *
                            DECLARE @forrDef TABLE (
	                            ForrDefId Nummerator,
	                            Navn Tekst,
	                            ForretningsGang KodeId,
	                            BeskrivelseStartRTF RTF,
	                            BeskrivelseSlutRTF RTF,
	                            ForrDefArkiv Arkiv,
	                            ForrDefXml XML
                            );

                            INSERT @forrDef
                            EXEC sp_AktForrDef @ForrDefID, 'LEJEMAAL', 2;

                            INSERT INTO ForrStat (
	                            ForrStatID, 
	                            BrugerOprettet, 
	                            ForretningsGang, 
	                            TabelNavn, 
	                            RecordId, 
	                            DatoOprettet, 
	                            DatoRettet, 
	                            AktFaseNr, 
	                            ForrStatArkiv, 
	                            ForrDefId, 
	                            BrugerRettet
                            ) 
                            VALUES (
	                            @ForrStatId,
	                            @Bruger,
	                            (select ForretningsGang from ForrStat (NOLOCK) where ForrStatId = @forrstatcopyfromid ),
	                            'LEJER',
	                            @LejerId,
	                            @Dato,
	                            @Dato,
	                            0, -- Skal saettes dynamisk senere
	                            (select ForrStatArkiv from ForrStat (NOLOCK) where ForrStatId = @forrstatcopyfromid ),
	                            @ForrDefID, 
	                            @Bruger
                            );

                            SELECT @ForrStatId;
                        ";
                // The unboxing cast requires the scalar to arrive as an int. Any other type throws
                // before the transaction is committed.
                Int32 result = (Int32)forrCommand.ExecuteScalar();
                // Committing only after both inserts keeps the tenant and its ForrStat together.
                // On an exception, disposing the uncommitted transaction rolls both back.
                transaction.Commit();
                return result;
                #endregion
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// A move-out for an existing resident. The unit's highest tenant number must be even, must
        /// equal lejerNr, and must have a status in group 2 or 3. The ForrStat is then attached to
        /// that tenant's LejerId. These checks run even when onlyCreateGuide is set.
        /// </summary>
        public Int32 CopyGuide(Int32 selskabNr, Int32 ejendomNr, Int32 lejemaalNr, DateTime indflytDato, Int32 lejerNr, String bruger, Int32? forrstatcopyfromid, Int32 lejerstatus = 1, Boolean onlyCreateGuide = false)
        {
            using SqlConnection connection = _ioccontainer.Create<SqlConnection>();
            connection.Open();

            Int32 lejerId = 0;

            #region Get lejerStatus
            // This read runs before the transaction begins, so the command needs no Transaction.
            // The checks and the insert are therefore not atomic.
            using (var command = connection.CreateCommand())
            {
                command.CommandText = "select top 1 lejerid, lejernr, lejerStatus from Lejer (NOLOCK) WHERE SelskabNr = @SelskabNr AND EjendomNr = @EjendomNr AND LejemaalNr = @LejemaalNr order by LejerNr desc";
                command.Parameters.AddWithValue("SelskabNr", selskabNr);
                command.Parameters.AddWithValue("EjendomNr", ejendomNr);
                command.Parameters.AddWithValue("LejemaalNr", lejemaalNr);

                SqlDataReader reader = command.ExecuteReader();
                if (reader.Read())
                {
                    Int32 receivedLejerNr = reader.GetInt32(1);
                    Int32 kodeId = reader.GetInt32(2);
                    // The id of the highest tenant row, which becomes RecordId of the new
                    // ForrStat.
                    lejerId = reader.GetInt32(0);
                    // Closed so the transaction and forrCommand can use the connection, since only
                    // one open reader is allowed without MARS.
                    reader.Close();

                    // Hvis lejer er tomgang kan vi ikke lave et fraflytningssyn
                    if (receivedLejerNr % 2 == 0)
                    {
                        // For example, a highest number of 6 with lejerNr 4 throws: only the
                        // current resident can be moved out.
                        if (receivedLejerNr != lejerNr)
                        {
                            throw new Exception(string.Format("Input Lejer er ikke den boende.: '{0}-{1}-{2}-{3}'", selskabNr, ejendomNr, lejemaalNr, receivedLejerNr));
                        }
                        var koder = new Koder(_connectionString);
                        var foundBoende = koder.GetKoderByKodeId(kodeId);
                        // The resident's status must be in group 2 or 3. Any other group throws
                        // with the code's text.
                        if (!(new Int32[] { 2, 3 }).Contains(foundBoende.KodeTabelGruppe))
                        {
                            throw new Exception(string.Format("Aktuelle Lejer '{0}-{1}-{2}-{3}{4}'skal være boende, aktuelt '{5}'", selskabNr, ejendomNr, lejemaalNr, receivedLejerNr, Environment.NewLine, foundBoende.KodeTekst));
                        }
                    }
                    else
                    {
                        // An odd highest number is a vacancy, so there is no one to move out.
                        throw new Exception(string.Format("Aktuelle Lejer har ikke et boende lejernr.: '{0}-{1}-{2}-{3}'", selskabNr, ejendomNr, lejemaalNr, receivedLejerNr));
                    }
                }
                else
                {
                    throw new Exception(string.Format("Der mangler en lejer på lejemål '{0}-{1}-{2}'", selskabNr, ejendomNr, lejemaalNr));
                }
            }
            #endregion
            // The try begins only after the checks. If a check throws, the using declaration still
            // disposes the connection.
            try
            {

                using SqlTransaction transaction = connection.BeginTransaction();
                using SqlCommand forrCommand = connection.CreateCommand();
                using SqlCommand forrDef = connection.CreateCommand();
                forrCommand.Transaction = transaction;

                #region Opret forretningssyn i systemet
                forrCommand.Parameters.AddWithValue("Bruger", bruger);

                if (onlyCreateGuide)
                {
                    // As in the move-in overload, the fixed value -42 replaces the tenant id when
                    // only the guide is wanted.
                    forrCommand.Parameters.AddWithValue("LejerId", -42);
                }
                else
                {
                    forrCommand.Parameters.AddWithValue("LejerId", lejerId);
                }
                forrCommand.Parameters.AddWithValue("Dato", DateTime.Now);
                forrCommand.Parameters.AddWithValue("forrstatcopyfromid", (object)forrstatcopyfromid ?? DBNull.Value);
                // Same SQL as the move-in overload. Type, archive and definition come from the
                // source row, or are NULL when there is none.
                forrCommand.CommandText = @"
                            DECLARE @ForrStatId ForrStatId;
                            EXEC sp_GetNextId 'FORRSTAT', 1, @ForrStatId OUT;
                            DECLARE @ForrDefID int = (select forrdefid from forrstat (NOLOCK) where forrstatid = @forrstatcopyfromid);

                            -- This might break in the future, since the sp_AktForrDef uses SELECT *
                            DECLARE @forrDef TABLE (
	                            ForrDefId Nummerator,
	                            Navn Tekst,
	                            ForretningsGang KodeId,
	                            BeskrivelseStartRTF RTF,
	                            BeskrivelseSlutRTF RTF,
	                            ForrDefArkiv Arkiv,
	                            ForrDefXml XML
                            );

                            INSERT @forrDef
                            EXEC sp_AktForrDef @ForrDefID, 'LEJEMAAL', 2;

                            INSERT INTO ForrStat (
	                            ForrStatID, 
	                            BrugerOprettet, 
	                            ForretningsGang, 
	                            TabelNavn, 
	                            RecordId, 
	                            DatoOprettet, 
	                            DatoRettet, 
	                            AktFaseNr, 
	                            ForrStatArkiv, 
	                            ForrDefId, 
	                            BrugerRettet
                            ) 
                            VALUES (
	                            @ForrStatId,
	                            @Bruger,
	                            (select ForretningsGang from ForrStat (NOLOCK) where ForrStatId = @forrstatcopyfromid ),
	                            'LEJER',
	                            @LejerId,
	                            @Dato,
	                            @Dato,
	                            0, -- Skal saettes dynamisk senere
	                            (select ForrStatArkiv from ForrStat (NOLOCK) where ForrStatId = @forrstatcopyfromid ),
	                            @ForrDefID, 
	                            @Bruger
                            );

                            SELECT @ForrStatId;
                        ";
                Int32 result = (Int32)forrCommand.ExecuteScalar();
                // Only the ForrStat insert is inside the transaction, because no tenant row is
                // written here.
                transaction.Commit();
                return result;
                #endregion
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Creates a tenant with the next number and a ForrStat holding the caller's archive bytes,
        /// both in one transaction. The type is the fixed code 235, and the definition is whatever
        /// sp_AktForrDef returns for it.
        /// </summary>
        public Int32 CreateGuide(Int32 selskabNr, Int32 ejendomNr, Int32 lejemaalNr, DateTime indflytDato, String bruger, Byte[] arkiv)
        {
            using (SqlConnection connection = _ioccontainer.Create<SqlConnection>())
            {
                connection.Open();
                try
                {
                    using (SqlTransaction transaction = connection.BeginTransaction())
                    using (SqlCommand lejerCommand = connection.CreateCommand())
                    using (SqlCommand forrCommand = connection.CreateCommand())
                    {
                        lejerCommand.Transaction = transaction;
                        forrCommand.Transaction = transaction;

                        #region Opret lejer i systemet

                        lejerCommand.Parameters.AddWithValue("SelskabNr", selskabNr);
                        lejerCommand.Parameters.AddWithValue("EjendomNr", ejendomNr);
                        lejerCommand.Parameters.AddWithValue("LejemaalNr", lejemaalNr);
                        lejerCommand.Parameters.AddWithValue("IndflytDato", indflytDato);

                        // As in CopyGuide, an even highest number means someone still lives in the
                        // unit, and MAX(LejerNr) + 1 would give the new tenant a vacancy number.
                        lejerCommand.CommandText = "SELECT MAX(LejerNr) FROM Lejer (NOLOCK) WHERE SelskabNr = @SelskabNr AND EjendomNr = @EjendomNr AND LejemaalNr = @LejemaalNr";
                        // The is Int32 pattern lets a NULL MAX pass: with no tenants,
                        // ExecuteScalar returns DBNull and nothing throws. For example, a highest
                        // number of 3 passes and yields 4, a highest of 4 throws, and no rows at
                        // all leave the inserted LejerNr NULL.
                        if (lejerCommand.ExecuteScalar() is Int32 foundLejerNr && foundLejerNr % 2 == 0)
                            throw new Exception(string.Format("Aktuelle Lejer har ikke et tomgangslejernr.: '{0}-{1}-{2}-{3}'", selskabNr, ejendomNr, lejemaalNr, foundLejerNr));

                        // The command keeps its four parameters from the check, and only the text
                        // is replaced. The same MAX is recomputed inside the insert.
                        lejerCommand.CommandText = @"
                            INSERT INTO Lejer (SelskabNr, EjendomNr, LejemaalNr, IndflytDato, LejerNr, LejerStatus, OpkrMomsJN)
                            SELECT
                                @SelskabNr,
                                @EjendomNr,
                                @LejemaalNr,
                                @IndflytDato,
	                            (
                                    SELECT MAX(LejerNr) + 1
                                    FROM Lejer (NOLOCK)
                                    WHERE SelskabNr = @SelskabNr AND EjendomNr = @EjendomNr AND LejemaalNr = @LejemaalNr
	                            ) LejerNr,
	                            (
                                    SELECT top 1 KodeId
                                    FROM Kode (NOLOCK)
                                    WHERE KodeTabel = 'LejerStatus' AND KodeTabelGruppe = 2
	                            ) LejerStatus,
	                            (
                                    SELECT Momspligtig
                                    FROM Lejemaal (NOLOCK)
                                    WHERE SelskabNr = @SelskabNr AND EjendomNr = @EjendomNr AND LejemaalNr = @LejemaalNr
	                            ) OpkrMomsJN;

                            SELECT SCOPE_IDENTITY();
                        ";

                        // SCOPE_IDENTITY is numeric, hence the conversion rather than a cast.
                        Int32 lejerId = Convert.ToInt32(lejerCommand.ExecuteScalar());

                        #endregion

                        #region Opret forretningssyn i systemet

                        forrCommand.Parameters.AddWithValue("Bruger", bruger);
                        forrCommand.Parameters.AddWithValue("LejerId", lejerId);
                        forrCommand.Parameters.AddWithValue("Dato", DateTime.Now);
                        // The archive bytes are stored exactly as given, and a missing archive as NULL.
                        forrCommand.Parameters.Add("Arkiv", SqlDbType.VarBinary).Value = (object)arkiv ?? DBNull.Value;
                        // Unlike CopyGuide, this stores @Arkiv and takes ForrDefId from @forrDef.
                        // That subselect must yield at most one row, or the insert fails and the
                        // transaction is rolled back.
                        forrCommand.CommandText = @"
                            DECLARE @ForrStatId ForrStatId;
                            EXEC sp_GetNextId 'FORRSTAT', 1, @ForrStatId OUT;

                            -- This might break in the future, since the sp_AktForrDef uses SELECT *
                            DECLARE @forrDef TABLE (
	                            ForrDefId Nummerator,
	                            Navn Tekst,
	                            ForretningsGang KodeId,
	                            BeskrivelseStartRTF RTF,
	                            BeskrivelseSlutRTF RTF,
	                            ForrDefArkiv Arkiv,
	                            ForrDefXml XML
                            );

                            INSERT @forrDef
                            EXEC sp_AktForrDef 235, 'LEJEMAAL', 2;

                            INSERT INTO ForrStat (
	                            ForrStatID, 
	                            BrugerOprettet, 
	                            ForretningsGang, 
	                            TabelNavn, 
	                            RecordId, 
	                            DatoOprettet, 
	                            DatoRettet, 
	                            AktFaseNr, 
	                            ForrStatArkiv, 
	                            ForrDefId, 
	                            BrugerRettet
                            ) 
                            VALUES (
	                            @ForrStatId,
	                            @Bruger,
	                            235,
	                            'LEJER',
	                            @LejerId,
	                            @Dato,
	                            @Dato,
	                            0, -- Skal saettes dynamisk senere
	                            @Arkiv,
	                            (SELECT ForrDefId FROM @forrDef), 
	                            @Bruger
                            );

                            SELECT @ForrStatId;
                        ";

                        // The new id comes from SELECT @ForrStatId and must arrive as an int for
                        // the cast.
                        Int32 result = (Int32)forrCommand.ExecuteScalar();
                        transaction.Commit();
                        return result;
                        #endregion
                    }
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Overwrites ForrStatArkiv with the archive's bytes. The affected row count is ignored, so
        /// an unknown id changes nothing and reports nothing.
        /// </summary>
        public void UpdateGuide(Int32 forrStatId, BrData archive)
        {
            using (SqlConnection connection = _ioccontainer.Create<SqlConnection>())
            {
                using (SqlCommand command = connection.CreateCommand())
                {
                    command.Parameters.AddWithValue("Archive", archive.ToBytes());
                    command.Parameters.AddWithValue("ForrStatId", forrStatId);
                    command.CommandText = @"
                    UPDATE ForrStat 
                    SET ForrStatArkiv = @Archive
                    WHERE ForrStatId = @ForrStatId
                ";

                    connection.Open();
                    try
                    {
                        command.ExecuteNonQuery();
                    }
                    finally
                    {
                        connection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Returns null only when the row is missing. A row whose ForrStatArkiv is NULL yields
        /// DBNull, and the Byte[] cast throws InvalidCastException.
        /// </summary>
        public Byte[]? LoadArchiveById(Int32 forrStatId)
        {
            using (SqlConnection connection = _ioccontainer.Create<SqlConnection>())
            {
                using (SqlCommand command = connection.CreateCommand())
                {
                    command.Parameters.AddWithValue("ForrStatId", forrStatId);
                    command.CommandText = "SELECT ForrStatArkiv FROM ForrStat (NOLOCK) WHERE ForrStatId = @ForrStatId";

                    connection.Open();
                    try
                    {
                        using (SqlDataReader reader = command.ExecuteReader())
                        {
                            if (!reader.Read())
                                return null;

                            return (Byte[])reader["ForrStatArkiv"];
                        }
                    }
                    finally
                    {
                        connection.Close();
                    }
                }
            }
        }
        /// <summary>
        /// Reads the same column as LoadArchiveById but streams it into a new ForrstatData. Returns
        /// null when the row is missing.
        /// </summary>
        public ForrstatData? LoadForrStatById(Int32 forrStatId)
        {
            using (SqlConnection connection = _ioccontainer.Create<SqlConnection>())
            {
                using (SqlCommand command = connection.CreateCommand())
                {
                    command.Parameters.AddWithValue("ForrStatId", forrStatId);
                    command.CommandText = "SELECT ForrStatArkiv FROM ForrStat (NOLOCK) WHERE ForrStatId = @ForrStatId";

                    connection.Open();
                    try
                    {
                        using (SqlDataReader reader = command.ExecuteReader())
                        {
                            if (!reader.Read())
                                return null;

                                ForrstatData result = new ForrstatData();
                                // The stream from GetStream is only usable while the reader is
                                // open, which is why loading happens inside the reader's using
                                // block.
                                result.LoadFromStream(reader.GetStream(0));
                                return result;
                        }
                    }
                    finally
                    {
                        connection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Finds the tenant's LejerId, picks the group-2 FORRETNINGSGANG code with the lowest
        /// kodeid, and returns the ForrDefId that sp_AktForrDef reports for that code and tenant.
        /// It runs on the caller's open connection.
        /// </summary>
        private Int32 GetForrDefId(SqlConnection connection, Int32 selskabNr, Int32 ejendomNr, Int32 lejemaalNr, Int32 lejerNr)
        {
            using (SqlCommand command = connection.CreateCommand())
            {
                command.CommandText = string.Format(@"
                    DECLARE @ForrDef TABLE (
	                    ForrDefId Nummerator,
	                    Navn Tekst,
	                    ForretningsGang KodeId,
	                    BeskrivelseStartRTF RTF,
	                    BeskrivelseSlutRTF RTF,
	                    ForrDefArkiv Arkiv,
	                    ForrDefXml XML
                    );
                    declare @Lejerid int = (select Lejerid from lejer where Selskabnr = {0} and ejendomNr = {1} and lejemaalNr = {2} and lejerNr = {3})

                    DECLARE @kodeid int
                    select top 1  @Kodeid = kodeid from Kode (NOLOCK) 
                                   where KodeTabelGruppe = 2
                                   and kodetabel = 'FORRETNINGSGANG'
                                   order by kodeid


                    INSERT @forrDef
                    EXEC sp_AktForrDef @Kodeid, 'LEJER', @Lejerid;

                    SELECT ForrDefId FROM @ForrDef;
                ", selskabNr, ejendomNr, lejemaalNr, lejerNr);

                // ExecuteScalar returns null when the procedure yields no row, and the Int32 cast
                // then throws. The @Lejerid subselect also errors if more than one tenant row
                // matches.
                return (Int32)command.ExecuteScalar();
            }
        }
        /// <summary>
        /// The unit-level variant: it resolves LejemaalId and uses the lowest group-1 code with the
        /// LEJEMAAL path of sp_AktForrDef.
        /// </summary>
        private Int32 GetForrDefId(SqlConnection connection, Int32 selskabNr, Int32 ejendomNr, Int32 lejemaalNr)
        {
            using (SqlCommand command = connection.CreateCommand())
            {
                command.CommandText = string.Format(@"
                    DECLARE @ForrDef TABLE (
	                    ForrDefId Nummerator,
	                    Navn Tekst,
	                    ForretningsGang KodeId,
	                    BeskrivelseStartRTF RTF,
	                    BeskrivelseSlutRTF RTF,
	                    ForrDefArkiv Arkiv,
	                    ForrDefXml XML
                    );
                    declare @Lejemaalid int = (select Lejemaalid from lejemaal where Selskabnr = {0} and ejendomNr = {1} and lejemaalNr = {2})

                    DECLARE @kodeid int
                    select top 1  @Kodeid = kodeid from Kode (NOLOCK) 
                                   where KodeTabelGruppe = 1
                                   and kodetabel = 'FORRETNINGSGANG'
                                   order by kodeid


                    INSERT @forrDef
                    EXEC sp_AktForrDef @Kodeid, 'LEJEMAAL', @Lejemaalid;

                    SELECT ForrDefId FROM @ForrDef;
                ", selskabNr, ejendomNr, lejemaalNr);

                return (Int32)command.ExecuteScalar();
            }
        }
        /// <summary>
        /// The newest group-1 archive for the definition among all tenants of one company. Returns
        /// null on a connection that is not open or when nothing matches.
        /// </summary>
        private Byte[]? GetLatestArchive(SqlConnection connection, Int32 forrDefId, Int32 selskabNr)
        {
            if (connection.State != ConnectionState.Open)
                return null;

            using (SqlCommand command = connection.CreateCommand())
            {
                command.Parameters.AddWithValue("ForrDefId", forrDefId);
                command.Parameters.AddWithValue("SelskabNr", selskabNr);
                command.CommandText = @"
                    SELECT TOP 1 fs.ForrStatArkiv
                    FROM Lejer l (NOLOCK)
                    JOIN ForrStat fs (NOLOCK) ON fs.RecordId = l.LejerID
                    WHERE fs.ForrDefId = @ForrDefId
                      AND fs.ForretningsGang in ( select kodeid from Kode (NOLOCK)
                                                where KodeTabelGruppe = 1
                                                and kodetabel = 'FORRETNINGSGANG')
                      AND l.SelskabNr = @SelskabNr
                    ORDER BY fs.ForrStatId DESC;
                ";

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    if (!reader.Read())
                        return null;

                    // A matching row with a NULL archive yields DBNull, and this cast throws.
                    return (Byte[])reader["ForrStatArkiv"];
                }
            }
        }
        /// <summary>
        /// Like the company-only overload, but it also restricts the search to one property.
        /// </summary>
        private Byte[]? GetLatestArchive(SqlConnection connection, Int32 forrDefId, Int32 selskabNr, Int32 ejendomNr)
        {
            if (connection.State != ConnectionState.Open)
                return null;

            using (SqlCommand command = connection.CreateCommand())
            {
                command.Parameters.AddWithValue("ForrDefId", forrDefId);
                command.Parameters.AddWithValue("SelskabNr", selskabNr);
                command.Parameters.AddWithValue("EjendomNr", ejendomNr);
                command.CommandText = @"
                    SELECT TOP 1 fs.ForrStatArkiv
                    FROM Lejer l (NOLOCK)
                    JOIN ForrStat fs (NOLOCK) ON fs.RecordId = l.LejerID
                    WHERE fs.ForrDefId = @ForrDefId
                      AND fs.ForretningsGang in ( select kodeid from Kode (NOLOCK)
                                                where KodeTabelGruppe = 1
                                                and kodetabel = 'FORRETNINGSGANG')
                      AND l.SelskabNr = @SelskabNr
                      AND l.EjendomNr = @EjendomNr
                    ORDER BY fs.ForrStatId DESC;
                ";

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    if (!reader.Read())
                        return null;

                    return (Byte[])reader["ForrStatArkiv"];
                }
            }
        }
        /// <summary>
        /// Unions four top-1 searches tagged with Sort 0 to 3: exact unit, same property, same
        /// company, and any row. Ordering by Sort returns the most specific one that exists. For
        /// example, no match on the unit but one on the property gives the Sort 1 row. The first
        /// three are effectively inner joins because their WHERE clauses test Lejer columns, while
        /// the fourth also finds rows not bound to a tenant.
        /// </summary>
        private Int32? GetLatestArchiveId(SqlConnection connection, Int32 forrDefId, Int32 selskabNr, Int32 ejendomNr, Int32 lejemaalNr, Int32 kodetabelgruppe = 1)
        {
            if (connection.State != ConnectionState.Open)
                return null;

            using (SqlCommand command = connection.CreateCommand())
            {
                command.Parameters.AddWithValue("ForrDefId", forrDefId);
                command.Parameters.AddWithValue("SelskabNr", selskabNr);
                command.Parameters.AddWithValue("EjendomNr", ejendomNr);
                command.Parameters.AddWithValue("LejemaalNr", lejemaalNr);
                // kodetabelgruppe is an Int32 formatted into all four branches, so every branch
                // searches the same code group.
                command.CommandText = string.Format(@"
select top 1 * from
( select * from  (SELECT top  1 0 as Sort, fs.ForrStatId
                    FROM ForrStat fs  (NOLOCK)
                      LEFT JOIN Lejer l (NOLOCK) ON (fs.RecordId = l.LejerID and fs.TabelNavn = 'LEJER')
                    WHERE fs.ForrDefId = @ForrDefId
                      AND fs.ForretningsGang in ( select kodeid from Kode (NOLOCK)
                                                where KodeTabelGruppe = {0}
                                                and kodetabel = 'FORRETNINGSGANG')
                      AND l.SelskabNr = @SelskabNr
                      AND l.EjendomNr = @EjendomNr
                      AND l.LejemaalNr =  @LejemaalNr
                    ORDER BY  fs.ForrStatId DESC) as tmp
					union
					select * from  (SELECT top  1 1 as Sort, fs.ForrStatId
                    FROM ForrStat fs  (NOLOCK)
                      LEFT JOIN Lejer l (NOLOCK) ON (fs.RecordId = l.LejerID and fs.TabelNavn = 'LEJER')
                    WHERE fs.ForrDefId = @ForrDefId
                      AND fs.ForretningsGang in ( select kodeid from Kode (NOLOCK)
                                                where KodeTabelGruppe = {1}
                                                and kodetabel = 'FORRETNINGSGANG')
                      AND l.SelskabNr = @SelskabNr
                      AND l.EjendomNr = @EjendomNr
					    ORDER BY  fs.ForrStatId DESC) as tmp
					  union
					select * from  (SELECT top  1 2 as Sort,  fs.ForrStatId
                    FROM ForrStat fs  (NOLOCK)
                      LEFT JOIN Lejer l (NOLOCK) ON (fs.RecordId = l.LejerID and fs.TabelNavn = 'LEJER')
                    WHERE fs.ForrDefId = @ForrDefId
                      AND fs.ForretningsGang in ( select kodeid from Kode (NOLOCK)
                                                where KodeTabelGruppe = {2}
                                                and kodetabel = 'FORRETNINGSGANG')
                      AND l.SelskabNr = @SelskabNr
					    ORDER BY  fs.ForrStatId DESC) as tmp 
						union
					select * from  (SELECT top  1 3 as Sort,  fs.ForrStatId
                    FROM ForrStat fs  (NOLOCK)
                      LEFT JOIN Lejer l (NOLOCK) ON (fs.RecordId = l.LejerID and fs.TabelNavn = 'LEJER')
                    WHERE fs.ForrDefId = @ForrDefId
                      AND fs.ForretningsGang in ( select kodeid from Kode (NOLOCK)
                                                where KodeTabelGruppe ={3}
                                                and kodetabel = 'FORRETNINGSGANG')
					    ORDER BY  fs.ForrStatId DESC) as tmp) as mdl
						order by Sort;
                ", kodetabelgruppe,kodetabelgruppe,kodetabelgruppe,kodetabelgruppe);

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    // Returns null both when no branch found a row and when the id column is NULL.
                    if (reader.Read() && !reader.IsDBNull(reader.GetOrdinal("ForrStatId")))
                        return Convert.ToInt32(reader["ForrStatId"]);
                    else
                        return null;
                }
            }
        }
        /// <summary>
        /// Newest archive of the group (1 unless given) for the definition on the exact unit.
        /// Returns null when nothing matches or the connection is not open.
        /// </summary>
        private Byte[]? GetLatestArchive(SqlConnection connection, Int32 forrDefId, Int32 selskabNr, Int32 ejendomNr, Int32 lejemaalNr, Int32 kodetabelgruppe = 1)
        {
            if (connection.State != ConnectionState.Open)
                return null;

            using (SqlCommand command = connection.CreateCommand())
            {
                command.Parameters.AddWithValue("ForrDefId", forrDefId);
                command.Parameters.AddWithValue("SelskabNr", selskabNr);
                command.Parameters.AddWithValue("EjendomNr", ejendomNr);
                command.Parameters.AddWithValue("LejemaalNr", lejemaalNr);
                // Unlike GetLatestArchiveId, the group is passed as a SQL parameter rather than
                // formatted into the text.
                command.Parameters.AddWithValue("KodeTabelGruppe", kodetabelgruppe);
                command.CommandText = @"
                    SELECT TOP 1 fs.ForrStatArkiv
                    FROM Lejer l (NOLOCK)
                    JOIN ForrStat fs (NOLOCK) ON fs.RecordId = l.LejerID
                    WHERE fs.ForrDefId = @ForrDefId
                      AND fs.ForretningsGang in ( select kodeid from Kode (NOLOCK)
                                                where KodeTabelGruppe = @KodeTabelGruppe
                                                and kodetabel = 'FORRETNINGSGANG')
                      AND l.SelskabNr = @SelskabNr
                      AND l.EjendomNr = @EjendomNr
                      AND l.LejemaalNr = @LejemaalNr
                    ORDER BY fs.ForrStatId DESC;
                ";

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    if (!reader.Read())
                        return null;

                    // As in the other overloads, a matching row whose archive is NULL makes this
                    // cast throw.
                    return (Byte[])reader["ForrStatArkiv"];
                }
            }
        }

        /// <summary>
        /// Carries the numbers read by GetLejemaal and GetLejer. Every property defaults to 0,
        /// which is what callers receive when the lookup finds no row.
        /// </summary>
        private class LejerData
        {
            public Int32 SelskabNr { get; set; }
            public Int32 EjendomNr { get; set; }
            public Int32 LejemaalNr { get; set; }
            public Int32 LejerNr { get; set; }
        }
    }
}

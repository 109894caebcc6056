/*
 * Resolves SQL Server connection settings, either from constructor arguments or from a named
 * profile under the current user's registry, and builds two connection strings from the same
 * values: one for SqlClient and one in OLE DB form. The instance's lazily created connection
 * serves GetDataTable, UpdateDB and ValidateModuleInfo. ValidateModuleInfo creates a temporary SQL
 * helper function, runs a query that unpacks a binary value kept in sysparam into a debitor and a
 * service number, compares a value derived from them with the given string, and then drops the
 * function. The static helpers run SQL on a caller's connection; their openclose flag decides
 * whether they open and close it themselves or expect it already open. They also turn DBNull and
 * other database values into .NET values.
 */
using KeyFileValidator;
using KonvBririZaToolbox.Generel;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Xml;

namespace KonvBririZaToolbox.Db
{
    /// <summary>
    /// COM clients see the public instance members through an automatically generated dual
    /// interface and create the class through its parameterless constructor; COM does not expose
    /// the static helpers.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    [Serializable]
    public class BririZaDatabase
    {

        #region Private
        /// <summary>
        /// Created on the first read of DbConnection and then reused. GetDataTable, UpdateDB and
        /// ValidateModuleInfo open and close it around their own work. FindServiceDetaljer closes
        /// it only if it opened it, and CreateStoredProcedure uses it in whatever state it finds
        /// it.
        /// </summary>
        private SqlConnection _dbConnection;
        /// <summary>
        /// Placeholders: {0} server, {1} catalog, {2} user, {3} password. The integrated template
        /// below fills only {0} and {1}.
        /// </summary>
        private const string ConnectionstringUserPassword = "Persist Security Info=False;User ID={2};Password={3};Initial Catalog={1};Data Source={0}";
        private const string ConnectionstringIntegrated = "Persist Security Info=False;Integrated Security=true;Initial Catalog={1};Data Source={0}";
        /// <summary>
        /// These are the same templates with the SQLOLEDB.1 provider in front, for OLE DB clients.
        /// Here integrated security is written as SSPI rather than true.
        /// </summary>
        private const string DelphiConnectionstringUserPassword = "Provider=SQLOLEDB.1;Persist Security Info=False;User ID={2};Password={3};Initial Catalog={1};Data Source={0}";
        private const string DelphiConnectionstringIntegrated = "Provider=SQLOLEDB.1;Persist Security Info=False;Integrated Security=SSPI;Initial Catalog={1};Data Source={0}";

        private const string CreateProcedure =
            @" 
Create function dbo.fn_DoReadBytes(@input varbinary(MAX), @startindex int, @length int)
RETURNS varbinary(MAX)
as 
Begin

	DECLARE @cnt INT = @startindex
	DECLARE @stopindex INT = @startindex+@length
	declare @integer varbinary(MAX);

	set @integer = substring(@input, @cnt,1)
	set @cnt = @cnt +1

	WHILE @cnt < @stopindex
	BEGIN
	  set @integer =  substring(@input, @cnt,1) + @integer
	  set @cnt = @cnt +1
	END
	return @integer
END
";






        /// <summary>
        /// The existence check makes this a no-op when the function is absent, so it can run after
        /// a failed create.
        /// </summary>
        private const string DropProcedure =
            @" if exists (select * from sys.sysobjects where name = 'fn_DoReadBytes') drop function dbo.fn_DoReadBytes";

        private const string Sql =
            @"	
declare  @iptr varbinary(MAX)
	declare  @index int = 1
	declare  @signature int
	declare  @objektType int
	declare  @integerlength int
	declare  @readlength int
	declare  @string varchar(max)

	select @iptr = convert(varbinary(MAX),  Paramdata)

	from sysparam (NOLOCK)
	where ParamNr = 5

	set @integerlength = 4
	select @signature = Convert(int , dbo.fn_DoReadBytes(@iptr, @index,  @integerlength))
	set @index = @index+@integerlength

	select @objektType = Convert(int ,dbo.fn_DoReadBytes(@iptr, @index,  @integerlength))
	set @index = @index+@integerlength

	
	select @readlength = Convert(int ,dbo.fn_DoReadBytes(@iptr, @index,  @integerlength))
	set @index = @index+@integerlength
	select @string = Cast(substring(@iptr, @index, @readlength) as Varchar(MAX))
	set @index = @index+@readlength
	
	select @readlength = Convert(int ,dbo.fn_DoReadBytes(@iptr, @index,  @integerlength))
	set @index = @index+@integerlength

	select  @string = Cast(substring(@iptr, @index, @readlength) as Varchar(MAX))
	set @index = @index+@readlength
	--select @string as Caption

	select @readlength = Convert(int ,dbo.fn_DoReadBytes(@iptr, @index,  @integerlength))
	set @index = @index+@integerlength

	select  @string = REPLACE(CAST(substring(@iptr, @index, @readlength) as varchar(max)) COLLATE SQL_Danish_Pref_CP1_CI_AS, CHAR(0), '')

	declare @debitor as VarChar(20)
	select @debitor = substring(@string, 2,CHARINDEX (char(0x0D)+char(0x0A),@string) -2)

	declare @RestStr varchar(MAX)

	select @RestStr = substring(@string, CHARINDEX ('Caption=Servicenr.',@string), 50)
	select @RestStr = substring(@RestStr, CHARINDEX ('System'+char(0x0D)+char(0x0A),@RestStr)+9, 6)
  select @RestStr = SUBSTRING(@RestStr, PATINDEX('%[0-9]%', @RestStr), PATINDEX('%[0-9][^0-9]%', @RestStr + 't') - PATINDEX('%[0-9]%', @RestStr) + 1)
	select @debitor Debitor, @RestStr ServiceNr";


        /// <summary>
        /// Passed to KeyValidator.EnCryptString as the third argument, after the debitor and the
        /// service number.
        /// </summary>
        private const string ProductKey = "42001";
        private const string Notassigned = "<na>";

        private const string SqlfindBoligKaldInfo =
            @"
Create PROCEDURE [dbo].[sp_FindBoligKaldInfo]
    @email     varchar(255),
    @tlf       VARCHAR(255)
AS
BEGIN
    declare @recordid integer
	declare @tabelnavn varchar(40)
	declare @adrInfo  varchar(MAX)

	select top 1 @recordid = f.Recordid, @tabelnavn = f.Tabelnavn, @adrInfo =  (select kodetekst from kode (NOLOCK) where kodeid = f.Funktion) + ': '+ char(13) + char(10) ++   coalesce(a.Navn1,'') + ' ' +  coalesce(a.Navn2,'') 
	from adresse a (NOLOCK)
	   join adrfunk f (NOLOCK) on (a.AdresseIdent = f.AdresseIdent)
	where 1=1
	and (coalesce(email,'dummy') = @email
	or coalesce(TelefonPrivat,'dummy') like @tlf
	or coalesce(TelefonDirekte,'dummy') like @tlf
	or coalesce(TelefonArbejde,'dummy') like @tlf
	or coalesce(TelefonMobil,'dummy') like @tlf
	or coalesce(TelefonInternHemmelig,'dummy') like @tlf	)
	and coalesce(f.FraDato,GetDate()) <= GETDATE()
	and coalesce(f.TilDato,GetDate()) >= GETDATE()
	and coalesce(a.FraDato,GetDate()) <= GETDATE()
	and coalesce(a.TilDato,GetDate()) >= GETDATE()
	order by case tabelnavn when 'LEJER' then 1 when 'ANSOGER' then 2 else 3 end

	if (@tabelnavn = 'LEJER')
	begin
		select top 1 'Lejer' as Tabel, (cast(l.SelskabNr as varchar(40)) + '-' + cast(l.EjendomNr as varchar(40)) + '-' + cast(l.LejemaalNr as varchar(40)) + '-' + cast(l.LejerNr as varchar(40))) as Nogle,
			@adrInfo+ char(13) + char(10) 
			  + coalesce(m.Adresse1,'') + ' ' +  coalesce(m.Adresse2,'') + char(13) + char(10) 
			  + coalesce(e.EjendomNavn,'')

			  as Info

		from  lejer l (NOLOCK) 
		   left join lejemaal m (NOLOCK) on (l.SelskabNr = m.SelskabNr and l.EjendomNr = m.EjendomNr and l.LejemaalNr = m.LejemaalNr)
		   left join ejendom e (NOLOCK) on (l.SelskabNr = e.SelskabNr and l.EjendomNr = e.EjendomNr)
		where 1=1
		and  @recordid = l.lejerid
	end
	else

	if (@tabelnavn = 'ANSOGER')
	begin
       select 'Ansoger' as Tabel,  (cast(l.AnsogerSelskabNr as varchar(40)) + '-' + cast(l.AnsogerNr as varchar(40)) ) as Nogle,
     	  @adrInfo + char(13) + char(10) +
		   coalesce(s.AnsogerSelskabNavn,'')
		  as Info
		from  Ansoger l (NOLOCK) 
	   left join AnsogSel s (NOLOCK) on (l.AnsogerSelskabNr = s.AnsogerSelskabNr)
		where 1=1
		and  @recordid = l.AnsogerID	
	end
	else
	begin
	  if (@tabelnavn is not null)
	     select @tabelnavn as Tabel,  null as Nogle, @adrInfo as Info
	end
END";
        #endregion Private
        #region Properties
        /// <summary>
        /// Read only when DbConnection first creates the connection, so a later change does not
        /// reach a connection that already exists.
        /// </summary>
        public string Connectionstring { get; set; }
        /// <summary>
        /// Set by the constructors, LoadDbId and MakeDelphiconnectionString; nothing in this class
        /// connects with it.
        /// </summary>
        public string DelphiConnectionString { get; set; }
        #endregion Properties

        /// <summary>
        /// Only DelphiConnectionString changes; Connectionstring and any connection already created
        /// stay as they were.
        /// </summary>
        public string MakeDelphiconnectionString(string connectionString)
        {
            DelphiConnectionString = ConvertDelphiconnectionString(connectionString);
            return DelphiConnectionString;
        }

        public static string ConvertDelphiconnectionString(string connectionString)
        {
            // A segment is matched only if it starts exactly with a keyword. The match is
            // case-sensitive, so a segment with a leading space, as in "; Data Source=x", is
            // skipped.
            var segments = connectionString.Split(new[] { ';' });
            string datsource = string.Empty;
            string catalog = string.Empty;
            string uid= string.Empty;
            string pwd = string.Empty;
            bool integrated = false;
            foreach (var segment in segments)
            {
                if (segment.StartsWith("Initial Catalog"))
                {
                    // Takes the piece after the first '=', so everything after a second '=' in a
                    // value is dropped.
                    catalog = segment.Split(new[] { '=' })[1];
                }

                if (segment.StartsWith("Integrated Security"))
                {
                    // Only the value true, in any case, counts as integrated; SSPI or yes leave it
                    // false.
                    integrated = segment.Split(new[] { '=' })[1].ToLower().Equals("true");
                }

                if (segment.StartsWith("Data Source"))
                {
                    datsource = segment.Split(new[] { '=' })[1];
                }

                if (segment.StartsWith("User ID"))
                {
                    uid = segment.Split(new[] { '=' })[1];
                }

                if (segment.StartsWith("Password"))
                {
                    pwd = segment.Split(new[] { '=' })[1];
                }
            }

            // Example: "Data Source=srv;Initial Catalog=db;Integrated Security=True" gives
            // "Provider=SQLOLEDB.1;Persist Security Info=False;Integrated Security=SSPI;Initial
            // Catalog=db;Data Source=srv". A keyword that is missing from the input leaves an
            // empty value in the output.
            if (integrated)
            {
                return string.Format(DelphiConnectionstringIntegrated, datsource, catalog);
            }
            return string.Format(DelphiConnectionstringUserPassword, datsource, catalog, uid, pwd); 

        }

        #region Propeties


        /// <summary>
        /// Built from Connectionstring on first access and cached in _dbConnection.
        /// </summary>
        public SqlConnection DbConnection => _dbConnection ?? (_dbConnection = new SqlConnection(Connectionstring));
        #endregion Propeties

       
        #region Constructors

        /// <summary>
        /// With false no profile is read and Connectionstring stays null, so it has to be assigned
        /// before DbConnection is first read.
        /// </summary>
        public BririZaDatabase(bool useDefaultDrift)
        {
            Initializer.RegisterEncoding();
            if (useDefaultDrift)
            {
                LoadDbId("Drift");
            }
        }

        /// <summary>
        /// Loads the profile named Drift; LoadDbId throws if that profile key is absent.
        /// </summary>
        public BririZaDatabase()
        {

            LoadDbId("Drift");

        }

        public BririZaDatabase(string dbid)
        {
            
            LoadDbId(dbid);

        }

        public string Server { get; set; }

        public string Database { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public bool Integrated { get; set; }

        /// <summary>
        /// With isIntegrated the user name and password are kept in the properties but left out of
        /// both connection strings.
        /// </summary>
        public BririZaDatabase(string server, string database, string username, string password, bool isIntegrated)
        {
            Initializer.RegisterEncoding();
            Server = server;
            Database = database;
            UserName = username;
            Password = password;
            Integrated = isIntegrated;

            if (isIntegrated)
            {
                DelphiConnectionString = string.Format(DelphiConnectionstringIntegrated, server, database);
                Connectionstring = string.Format(ConnectionstringIntegrated, server, database);
            }
            else
            {
                DelphiConnectionString = string.Format(DelphiConnectionstringUserPassword, server, database, username, password);
                Connectionstring = string.Format(ConnectionstringUserPassword, server, database, username, password);
            }


        }

        /// <summary>
        /// Missing registry values become empty strings, not nulls, so a profile key without values
        /// still yields connection strings with empty server and catalog.
        /// </summary>
        private void LoadDbId(string dbid)
        {
            Initializer.RegisterEncoding();
            // KeyExists opens the profile key itself (Mono's Registry.GetValue gives the default
            // rather than null for a missing key), so an existing key without DBSERVER passes.
            if (!KeyExists(dbid))
            {
                // The Danish message names the DbId that could not be found.
                throw new Exception("DbId '" + dbid + "' findes ikke, prøv at starte BririZa med en anden DbId");
            }
            var server = ReadString(dbid, "DBSERVER");
            var database = ReadString(dbid, "DBNAME");
            var username = ReadString(dbid, "DBUSERID");
            var password = ReadDecryptString(dbid, "DBPASSWORD");
            Server = server;
            Database = database;
            UserName = username;
            Password = password;

            // User name and password are read and stored even for an integrated profile; only the
            // connection strings leave them out.
            if (IsIntegrated(dbid))
            {
                Integrated = true;
                DelphiConnectionString = string.Format(DelphiConnectionstringIntegrated, server, database);
                Connectionstring = string.Format(ConnectionstringIntegrated, server, database);
            }
            else
            {
                DelphiConnectionString = string.Format(DelphiConnectionstringUserPassword, server, database, username, password);
                Connectionstring = string.Format(ConnectionstringUserPassword, server, database, username, password);
            }
        }

        /// <summary>
        /// Lists the subkeys of the vendor key under the current user, keeping only those whose
        /// DBUSERID value is non-empty. A profile without a user id is therefore never listed, even
        /// though LoadDbId would accept it. A missing vendor key gives an empty list.
        /// </summary>
        public static List<string> LoadDbIds()
        {
            List<string> res = new List<string>();
            var vendorKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Valdafen System Design");
            var dbids = vendorKey?.GetSubKeyNames();
            if (dbids != null)
            {
                foreach (var dbid in dbids)
                {
                    var profileKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Valdafen System Design\" + dbid);
                    var userId = profileKey?.GetValue("DBUSERID")?.ToString();
                    if (!string.IsNullOrEmpty(userId))
                    {
                        res.Add(dbid);
                    }
                }
            }

            return res;
        }
        #endregion Constructors

        /// <summary>
        /// The opened key is disposed at once; only its existence matters.
        /// </summary>
        private static bool KeyExists(string dbid)
        {
            using (var key = Registry.CurrentUser.OpenSubKey(@"Software\Valdafen System Design\" + dbid))
            {
                return key != null;
            }
        }

        private static bool IsIntegrated(string dbid)
        {
            // A missing value gives "" and so false. A value stored as a non-string registry type
            // makes the cast throw.
            string integrated = (string)Registry.GetValue(@"HKEY_CURRENT_USER\Software\Valdafen System Design\" + dbid, "INTEGRATED_SECURITY", "");

            if (string.IsNullOrEmpty(integrated))
            {
                return false;
            }
            // Only SSPI, in any case, means integrated security; the SqlClient-style value true
            // does not.
            return integrated.ToLower().Equals("sspi");
        }


        /// <summary>
        /// Returns "" when the value is missing. The cast throws for a non-string registry type
        /// such as DWORD.
        /// </summary>
        private static string ReadString(string dbid, string key)
        {
            return (string)Registry.GetValue(@"HKEY_CURRENT_USER\Software\Valdafen System Design\" + dbid, key, "");
        }

        /// <summary>
        /// Despite its name, this does Base64 decoding followed by code page 1252 text decoding.
        /// LoadDbId calls Initializer.RegisterEncoding before it reaches here.
        /// </summary>
        private static string ReadDecryptString(string dbid, string key)
        {
            string crypted = (string)Registry.GetValue(@"HKEY_CURRENT_USER\Software\Valdafen System Design\" + dbid, key, "");
            if (string.IsNullOrWhiteSpace(crypted))
            {
                return string.Empty;
            }

            var encoding = Encoding.GetEncoding(1252);
            var decoder = encoding.GetDecoder();

            var crypt = crypted;
            // Pads missing trailing '=' so that Base64 decoding accepts the text. Example: "YWI"
            // becomes "YWI=", which decodes to the bytes 61 62 and the text "ab". A length of 4n+1
            // still fails after padding, and FromBase64String throws.
            while (crypt.Length % 4 != 0)
            {
                crypt += "=";
            }
            var toDecodeByte = Convert.FromBase64String(crypt);
            var charCount = decoder.GetCharCount(toDecodeByte, 0, toDecodeByte.Length);
            var decodedChar = new char[charCount];
            decoder.GetChars(toDecodeByte, 0, toDecodeByte.Length, decodedChar, 0);

            return new string(decodedChar);
        }


        #region Public Functions
        /// <summary>
        /// DbConnection must be closed on entry because Open is called unconditionally; the finally
        /// closes it again even when a step throws.
        /// </summary>
        public bool ValidateModuleInfo(string encrypted)
        {
            bool res = false;
            DbConnection.Open();
            try
            {
                try
                {
                    // Creating the function fails if it already exists; that failure is ignored so
                    // the check still runs.
                    var cmd = new SqlCommand(CreateProcedure, DbConnection);
                    cmd.ExecuteNonQuery();
                }
                catch { }
                // The connection is already open here, so FindServiceDetaljer leaves it open and
                // does not try to close it.
                var service = FindServiceDetaljer();
                if (service != null)
                {
                    // Ordinal, case-sensitive comparison. When the query returns no row, res stays
                    // false.
                    res = KeyValidator.EnCryptString(service.Debitor, service.ServiceNr, ProductKey).Equals(encrypted);
                }

                var cmddrop = new SqlCommand(DropProcedure, DbConnection);
                cmddrop.ExecuteNonQuery();


            }
            finally
            {
                DbConnection.Close();
            }
            return res;

        }

        public ServiceDetaljer FindServiceDetaljer( bool validatesp = false)
        {
            // Records whether this call did the opening, so a connection the caller opened is left
            // open.
            bool open = DbConnection.State != ConnectionState.Open;
            if (DbConnection.State != ConnectionState.Open)
            {
                DbConnection.Open();
            }
            try
            {
                // Only with validatesp does this method create the helper function itself;
                // otherwise Sql depends on the function already existing.
                if (validatesp)
                {
                    try
                    {
                        var p = new SqlCommand(CreateProcedure, DbConnection);
                        p.ExecuteNonQuery();
                    }
                    catch { }
                }
                using (var reader = new SqlCommand(Sql, DbConnection).ExecuteReader())
                {
                    if (reader.Read())
                    {
                        // Example of the extraction in Sql: for text "X12345\r\n..." the debitor
                        // is the characters from position 2 up to the first CRLF, "12345". For the
                        // service number, from 'Caption=Servicenr.' the query skips past 'System',
                        // the CRLF and one more character, takes 6 characters, and keeps the first
                        // run of digits. From "=4217;" that gives "4217".
                        return new ServiceDetaljer { Debitor = reader["Debitor"].ToString(), ServiceNr = reader["ServiceNr"].ToString() };
                    }
                }
                // Reached only when the query returned no row, because a read row returns from
                // inside the using block.
                if (validatesp)
                {
                    var drp = new SqlCommand(DropProcedure, DbConnection);
                    drp.ExecuteNonQuery();
                }

            }
            finally
            {
                if (open)
                {
                    DbConnection.Close();
                }
            }
            // Null means the query returned no row.
            return null;
        }

        /// <summary>
        /// Expects DbConnection to be open already. Any failure, including a procedure that already
        /// exists or a closed connection, gives false.
        /// </summary>
        private bool CreateStoredProcedure()
        {
            try
            {
                var comand = new SqlCommand(SqlfindBoligKaldInfo, DbConnection);
                comand.ExecuteNonQuery();
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static int? GetIntValue(object value)
        {
            try
            {
                // DBNull and any value that cannot be converted, such as "abc", both give null.
                return Convert.IsDBNull(value) ? (int?)null : Convert.ToInt32(value);
            }
            catch
            {
                return null;
            }
        }

        public static decimal? GetDecimalValue(object value)
        {
            // Strings are parsed in en-US form, so "1,234.5" gives 1234.5. Unlike GetIntValue this
            // has no catch, so a bad value throws, while a plain null gives 0.
            CultureInfo provider = new CultureInfo("en-US");
            return Convert.IsDBNull(value) ? (decimal?)null : Convert.ToDecimal(value, provider);
        }

        public static DateTime? GetDatetimeValue(object value)
        {
            // Strings are parsed with the current culture, and a bad value throws.
            return Convert.IsDBNull(value) ? (DateTime?)null : Convert.ToDateTime(value);
        }

        public static DateTime? GetDatetimeValueFromInt(object value)
        {
            // The integer is an OLE day number, as the archives store dates (0 is 1899-12-30).
            return Convert.IsDBNull(value) ? (DateTime?)null : DateTime.FromOADate(Convert.ToInt32(value));
        }

        public static T GetValue<T>(object value, T defaultValue)
        {
            try
            {
                // DBNull and a failed conversion both return defaultValue, so a caller cannot tell
                // a real value equal to the default from a missing one.
                return Convert.IsDBNull(value) ? defaultValue : (T)Convert.ChangeType(value, typeof(T));
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Same as the overload above, but falls back to default(T): 0, false or null.
        /// </summary>
        public static T GetValue<T>(object value)
        {
            try
            {
                return Convert.IsDBNull(value) ? default(T) : (T)Convert.ChangeType(value, typeof(T));
            }
            catch
            {
                return default(T);
            }
        }

        /// <summary>
        /// Returns the first column of the first row converted to T. It returns default(T) when
        /// there is no row or the conversion fails, and so also for a DBNull first column when T is
        /// a value type. With openclose false the connection must already be open.
        /// </summary>
        public static T DoSql<T>(SqlConnection connection, string sql, bool openclose)
        {
            T result = default;
            using (SqlCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                if (openclose)
                {
                    connection.Open();
                }

                try
                {
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            try
                            {
                                return (T)Convert.ChangeType(reader[0], typeof(T));
                            }
                            catch { }


                        }
                    }
                }
                finally
                {
                    if (openclose)
                    {
                        connection.Close();
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Statement errors propagate; with openclose set the connection is still closed in the
        /// finally.
        /// </summary>
        public static void DoExecute(SqlConnection connection, string sql, bool openclose)
        {
            using (SqlCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                if (openclose)
                {
                    connection.Open();
                }

                try
                {
                    command.ExecuteNonQuery();
                }
                finally
                {
                    if (openclose)
                    {
                        connection.Close();
                    }
                }
            }

        }

        public static bool Exists(SqlConnection connection, string sql, bool openclose)
        {
            using (SqlCommand command = connection.CreateCommand())
            {
                // The sql text must be usable as a subquery. For example, "select * from kode
                // where kodeid = 3" becomes "select 1 where exists (select * from kode where
                // kodeid = 3)", which returns one row exactly when the inner query has a row.
                command.CommandText = "select 1 where exists (" + sql + ")";
                if (openclose)
                {
                    connection.Open();
                }

                try
                {
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            try
                            {
                                return true;
                            }
                            catch { }
                        }
                    }
                }
                finally
                {
                    if (openclose)
                    {
                        connection.Close();
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Calls readerfunction once per row. A row for which it throws is left out, so the list
        /// can be shorter than the result set. Query errors propagate.
        /// </summary>
        public static List<T> GetData<T>(SqlConnection connection, string sql, Func<SqlDataReader, T> readerfunction, bool openclose)
        {
            List<T> result = new List<T>();
            using (SqlCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                if (openclose)
                {
                    connection.Open();
                }

                try
                {
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            try
                            {
                                result.Add(readerfunction(reader));
                            }
                            catch { }
                        }
                    }
                }
                finally
                {
                    if (openclose)
                    {
                        connection.Close();
                    }
                }
            }
            return result;
        }

        public static List<T> GetData<T>(SqlConnection connection, string sql, Func<SqlDataReader, T> readerfunction, bool openclose, int timeout)
        {
            List<T> result = new List<T>();
            using (SqlCommand command = connection.CreateCommand())
            {
                // Timeout in seconds; 0 waits without limit.
                command.CommandTimeout = timeout;
                command.CommandText = sql;
                if (openclose)
                {
                    connection.Open();
                }

                try
                {
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            try
                            {
                                result.Add(readerfunction(reader));
                            }
                            catch { }
                        }
                    }
                }
                finally
                {
                    if (openclose)
                    {
                        connection.Close();
                    }
                }
            }
            return result;
        }

        public static async Task<List<T>> GetDataAsync<T>(SqlConnection connection, string sql, Func<SqlDataReader, T> readerfunction, bool openclose, int timeout)
        {
            List<T> result = new List<T>();
            using (SqlCommand query = connection.CreateCommand())
            {
                query.CommandText = sql;
                query.CommandTimeout = timeout;
                if (openclose)
                {
                    // The connection opens synchronously and the rows are read with the
                    // synchronous Read; only executing the command is awaited.
                    connection.Open();
                }

                try
                {
                    using (SqlDataReader reader = await query.ExecuteReaderAsync())
                    {
                        while (reader.Read())
                        {
                            try
                            {
                                result.Add(readerfunction(reader));
                            }
                            catch { }
                        }
                    }
                }
                finally
                {
                    if (openclose)
                    {
                        connection.Close();
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same as the overload above, but with the command's default timeout.
        /// </summary>
        public static async Task<List<T>> GetDataAsync<T>(SqlConnection connection, string sql, Func<SqlDataReader, T> readerfunction, bool openclose)
        {
            List<T> result = new List<T>();
            using (SqlCommand query = connection.CreateCommand())
            {
                query.CommandText = sql;
                if (openclose)
                {
                    connection.Open();
                }

                try
                {
                    using (SqlDataReader reader = await query.ExecuteReaderAsync())
                    {
                        while (reader.Read())
                        {
                            try
                            {
                                result.Add(readerfunction(reader));
                            }
                            catch { }
                        }
                    }
                }
                finally
                {
                    if (openclose)
                    {
                        connection.Close();
                    }
                }
            }
            return result;
        }

        public static XmlDocument GetDataAsXml(SqlConnection connection, string sql, bool openclose)
        {
            using (SqlCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                if (openclose)
                {
                    connection.Open();
                }

                try
                {
                    // The adapter builds its own command from sql, so the command created above is
                    // not used for the query. Fill opens a closed connection itself and closes it
                    // again, so this also works with openclose false.
                    var adapter = new SqlDataAdapter(sql, connection);
                    var dataSet = new DataSet();

                    adapter.Fill(dataSet, "SqlData");
                    var xmldoc = new XmlDocument();

                    // The result table is named SqlData inside the default DataSet name, so the
                    // XML root is NewDataSet with one SqlData element per row.
                    xmldoc.LoadXml(dataSet.GetXml());

                    return xmldoc;
                }
                finally
                {
                    if (openclose)
                    {
                        connection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// DbConnection must be closed on entry. Query errors give null, but a failure in Open,
        /// which runs before the try, propagates.
        /// </summary>
        public DataTable GetDataTable(string sql)
        {
            SqlConnection con = DbConnection;
            using (SqlCommand cmd = new SqlCommand(sql, con))
            {
                con.Open();
                try
                {
                    cmd.CommandTimeout = 480;                 //480 sek. = 8 minuter timeout
                    SqlDataReader reader = cmd.ExecuteReader();
                    DataTable dt = new DataTable();
                    dt.Load(reader);
                    return dt;
                }
                catch (Exception)
                {
                    return null;
                }
                finally
                {
                    con.Close();
                }
            }
        }

        /// <summary>
        /// Returns the number of affected rows, or -1 for statements that do not report a count.
        /// Errors propagate after the connection is closed.
        /// </summary>
        public int UpdateDB(string sql)
        {
            SqlConnection con = DbConnection;
            using (SqlCommand cmd = new SqlCommand(sql, con))
            {
                con.Open();
                try
                {
                    cmd.CommandTimeout = 480;                 //480 sek. = 8 minuter timeout
                    cmd.CommandType = CommandType.Text;
                    return cmd.ExecuteNonQuery();
                }
                finally
                {
                    con.Close();
                }
            }

        }
        #endregion Public Functions
    }
}

/*
 * Restarts a move-in guide for a lease. StartGuide has ForrStat create a copy, loads it as a
 * ForretningsgangStatus, clears copied values, writes the new tenant's data and flags, reopens the
 * guide phases, fills settings from the business-process definition, then saves. On the way,
 * UpdateLejer writes collection settings and a one-off due date straight into the Lejer row with
 * its own SQL, before the status is saved. Each method builds a new BririZaDatabase from the
 * stored credentials instead of sharing one connection. UpdateLetter is a separate entry point
 * that stamps a letter's sent date on a tenant row.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;
using KonvBririZaToolbox.Generel;
using KonvBririZaToolbox.BrReader;
using KonvBririZaToolbox.Db;
using KonvBririZaToolbox.Kode;
using PritaRen;
using UsdDato;

namespace KonvBririZaToolbox.ForretningsgangStatus
{
    public class IndflytningsGuideClass
    {
        private readonly string _server;
        private readonly string _database;
        private readonly string _username;
        private readonly string _password;
        private readonly bool _integrated;
        /// <summary>
        /// ResetFields leaves these property names untouched in OtStrenge folders, while every
        /// other value in those folders becomes "0".
        /// </summary>
        private readonly List<string> _ignoreList = new List<string>()
        {
            "StatusSLVersion"
            
        };
        /// <summary>
        /// ResetFields returns these LejerL properties to their default, so the values they held in
        /// the copy are not kept.
        /// </summary>
        private readonly List<string> _resetList = new List<string>()
        {
            "LejerAdresseID",
            "Jur2AdresseID",
            "SamleverAdresseID",
            "IfErindringIdKontraktRetur",
            "IfErindringIdLejerBetaling"
        };
        /// <summary>
        /// {0} is the tenant id, {1} a ready SQL date literal or the word null, and {2} the letter
        /// number from 1 to 20. Letter 3, for example, gives the column Brev3AfsendtDato.
        /// </summary>
        private const string LejerUpdateDateSql = "Update Lejer Set Brev{2}AfsendtDato = {1} where lejerid = {0} ";
        /// <summary>
        /// Only the tenant id is formatted into the text; UpdateLejer supplies the six values as
        /// command parameters.
        /// </summary>
        private const string LjerUpdateSql = "Update Lejer Set OpkrStdAntalTerminer = @antalTerminer,   " +
            "OpkrStdStartMd = @startMd, OpkrMetode = @metode, Lobedage = @lobedage, FraflytIstandPeriode=@istandPeriode, IndflytOpkrEngangDato = @engangDato where lejerid = {0} ";

        /// <summary>
        /// Every method opens the database through these credentials.
        /// </summary>
        public IndflytningsGuideClass(string server, string database, string username, string password, bool isIntegrated)
        {
            _server = server;
            _database = database;
            _username = username;
            _password = password;
            _integrated = isIntegrated;
        }

        /// <summary>
        /// Returns InfoMessages instead of throwing. On success the entry carries the new status
        /// id; any exception is flattened into one error entry.
        /// </summary>
        public InfoMessages StartGuide(Indflytningsdata data)
        {
            var retval = new InfoMessages();
            try
            {
                var db = new BririZaDatabase(_server, _database, _username, _password, _integrated);
                var forrstat = new ForrStat(db.Server, db.Database, db.UserName, db.Password, db.Integrated);
                int id;
                // A lease id, when given, takes precedence over the company, property and lease
                // numbers.
                if (data.LejemaalId != null)
                {
                    // CreateIndflytGuideCopy returns the id of the status record that is loaded
                    // next.
                    id = forrstat.CreateIndflytGuideCopy((int)data.LejemaalId, data.BogforFraflytterDato, data.BrugerInit);
                }
                else
                {
                    id = forrstat.CreateIndflytGuideCopy(data.SelskabNr, data.EjendomNr, data.LejemaalNr,
                        data.BogforFraflytterDato, data.BrugerInit);
                }
                
                var forretningsgangStatus = new ForretningsgangStatus(db.Server, db.Database, db.UserName, db.Password, db.Integrated);
                forretningsgangStatus.LoadById(id);
                // Clears copied values before any new value is written. The LejerL names written
                // below are all outside _resetList.
                ResetFields(forretningsgangStatus);
                // ChangeForrstatValue updates the named LejerL property, or adds it with the given
                // type code if it does not exist.
                ChangeForrstatValue(forretningsgangStatus, "LejerL", "IndflytJur1Navn1", data.IndflytJur1Navn1, Brconsts.BrTypeString8Encoding);
                ChangeForrstatValue(forretningsgangStatus, "LejerL", "IndflytJur1Navn2", data.IndflytJur1Navn2, Brconsts.BrTypeString8Encoding);
                ChangeForrstatValue(forretningsgangStatus, "LejerL", "IndflytJur1Adresse1", data.IndflytJur1Adresse1, Brconsts.BrTypeString8Encoding);
                ChangeForrstatValue(forretningsgangStatus, "LejerL", "IndflytJur1Adresse2", data.IndflytJur1Adresse2, Brconsts.BrTypeString8Encoding);
                ChangeForrstatValue(forretningsgangStatus, "LejerL", "IndflytJur1PostNr", data.IndflytJur1PostNr, Brconsts.BrTypeString8);
                ChangeForrstatValue(forretningsgangStatus, "LejerL", "IndflytJur1CPRNr", data.IndflytJur1CprNr, Brconsts.BrTypeString8);
                ChangeForrstatValue(forretningsgangStatus, "LejerL", "IndflytJur1TelefonPrivat", data.IndflytJur1TelefonPrivat, Brconsts.BrTypeString8);
                ChangeForrstatValue(forretningsgangStatus, "LejerL", "IndflytJur1EMail", data.IndflytJur1EMail, Brconsts.BrTypeString8Encoding);
                ChangeForrstatValue(forretningsgangStatus, "LejerL", "IndflytJur1TelefonMobil", data.IndflytJur1TelefonMobil, Brconsts.BrTypeString8);
                // For booleans the type code is chosen to match the text: "True" goes with
                // BrTypeBooleanTrue and "False" with BrTypeBooleanFalse.
                ChangeForrstatValue(forretningsgangStatus, "LejerL", "BogforFraflytter", "True", Brconsts.BrTypeBooleanTrue);
                // The date is stored as text in the current UI culture's format and goes through
                // the ChangeValue overload that takes no type.
                ChangeForrstatValueDateTime(forretningsgangStatus, "LejerL", "BogforFraflytterDato", data.BogforFraflytterDato.ToString(CultureInfo.CurrentUICulture), Brconsts.BrTypeDateTime);
                ChangeForrstatValue(forretningsgangStatus, "LejerL", "KontraktTeksterHentet", "False", Brconsts.BrTypeBooleanFalse);
                ChangeForrstatValue(forretningsgangStatus, "LejerL", "IndflytLinierDannet", "False", Brconsts.BrTypeBooleanFalse);
                ChangeForrstatValue(forretningsgangStatus, "LejerL", "IndflytAdresseOpdateret", "False", Brconsts.BrTypeBooleanFalse);
                ChangeForrstatValue(forretningsgangStatus, "LejerL", "IndflytAdresseFlytning", "aftSkalFlytte", Brconsts.BrTypeString8A);
                ChangeForrstatValue(forretningsgangStatus, "LejerL", "AdresseFraTilbud", "False", Brconsts.BrTypeBooleanFalse);
                ChangeForrstatValue(forretningsgangStatus, "LejerL", "IndflytJur1AdresseID", "0", Brconsts.BrTypeInteger);
                // Marks every guide phase in the copy as not done.
                ResetGuideStatus(forretningsgangStatus);
                // This call writes the Lejer row in the database at once, so that change already
                // stands if Save below throws.
                UpdateForrStatFromforrDef(forretningsgangStatus, data.BogforFraflytterDato);
                // The status changes made above are persisted only by this call.
                forretningsgangStatus.Save();
                retval.AddSucces("Start indflytningsguide", "", id);
            }
            catch (Exception ex)
            {
                retval.AddError("Create Error", WinApiHelper.FlattenException(ex));
            }
            return retval;
        }

        public bool UpdateLetter(int lejerid, int letterno, DateTime? date)
        {
            try
            {
                // Guards the built column name, so only Brev1AfsendtDato to Brev20AfsendtDato can
                // be targeted. Any other number returns false without touching the database.
                if (letterno < 1 || letterno > 20)
                    return false;
                // A null date writes SQL NULL into the column. Otherwise SqlHelper turns the date
                // into a literal that is formatted into the statement.
                var datestr = date == null ? "null" : SqlHelper.ConvertToSqlString(date);
                var db = new BririZaDatabase(_server, _database, _username, _password, _integrated);
                using (var connection = db.DbConnection)
                {
                    using (var command = new SqlCommand(string.Format(LejerUpdateDateSql, lejerid, datestr, letterno), connection))
                    {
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
                return true;
            }
            catch (Exception)
            {
                // Any failure, whether in the connection or the SQL, shows up only as false.
                return false;
            }
        }

        /// <summary>
        /// Loads the definition the status refers to and uses its first record both for the Lejer
        /// row update and for the copied settings. An empty list makes def[0] throw, and StartGuide
        /// reports that as an error.
        /// </summary>
        private void UpdateForrStatFromforrDef(ForretningsgangStatus forretningsgangStatus, DateTime? indflytDato)
        {
            var db = new BririZaDatabase(_server, _database, _username, _password, _integrated);
            var reader = new BrReader.BrReader(db.Server, db.Database, db.UserName, db.Password, db.Integrated);
            var def = reader.LoadById(forretningsgangStatus.ForrDefId);
            var brData = def[0];
            UpdateLejer(brData, forretningsgangStatus, indflytDato);
            // Each call reads a definition value under fromName, falling back to the given
            // default, and updates or adds the status property under toName. A default of "N"
            // stands for false.
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "BogforEngangPaaHovedlejemaal", "HovedlejerOpkrEngangsposter", "N", Brconsts.BrTypeBooleanFalse);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "BogforEngangPaaHovedlejemaal", "HovedlejerOpkrEngangsposter", "N", Brconsts.BrTypeBooleanFalse);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "DigitalSignaturBenyttes", "DigitalSignaturBenyttes", "N", Brconsts.BrTypeBooleanFalse);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "OpkrForsteTermin", "OpkrForsteTermin", "N", Brconsts.BrTypeBooleanFalse);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "OpkrForsteTerminSeparat", "OpkrForsteTerminSeparat", "N", Brconsts.BrTypeBooleanFalse);
            // Letters 1 to 20 map from the definition names BrevNBrevNr to the status names
            // BrevNNr, with 0 as the default.
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "Brev1Nr", "Brev1BrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "Brev2Nr", "Brev2BrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "Brev3Nr", "Brev3BrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "Brev4Nr", "Brev4BrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "Brev5Nr", "Brev5BrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "Brev6Nr", "Brev6BrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "Brev7Nr", "Brev7BrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "Brev8Nr", "Brev8BrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "Brev9Nr", "Brev9BrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "Brev10Nr", "Brev10BrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "Brev11Nr", "Brev11BrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "Brev12Nr", "Brev12BrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "Brev13Nr", "Brev13BrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "Brev14Nr", "Brev14BrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "Brev15Nr", "Brev15BrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "Brev16Nr", "Brev16BrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "Brev17Nr", "Brev17BrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "Brev18Nr", "Brev18BrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "Brev19Nr", "Brev19BrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "Brev20Nr", "Brev20BrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "IndflytOpkrBrevNr", "IndflytOpkrBrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "IndflytOpkrOrdinaerBrevNr", "IndflytOpkrOrdinaerBrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "LejeKontraktAnnullerBrevNr", "LejekontraktAnnullerBrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "LejeKontraktRykkerBrevNr", "LejekontraktRykkerBrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "IndflytOpkrRykkerBrevNr", "IndflytOpkrRykkerBrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "NoglerUdleveretBrevNr", "NoglerUdleveretBrevNr", "0", Brconsts.BrTypeInteger);
        }

        /// <summary>
        /// Reopens guide phases. Component folders whose class name is tguidefase, in any letter
        /// case, get Done set to false and lose their DoneUserInit and DoneDateTime entries when
        /// present.
        /// </summary>
        private void ResetGuideStatus(ForretningsgangStatus forretningsgangStatus)
        {
            foreach (var mappe in forretningsgangStatus)
            {
                if (mappe.ObjektType == ObjektTyper.OtKomponent && mappe.ForrStatDataList.ClassName.ToLower().Equals("tguidefase"))
                {
                    var doneItem = forretningsgangStatus.GetProperty(mappe.Id, "Done");
                    if (doneItem != null)
                        doneItem.PropValue = false;
                    var userItem = forretningsgangStatus.GetProperty(mappe.Id, "DoneUserInit");
                    if (userItem != null)
                        mappe.ForrStatDataList.Remove(userItem);
                    var dateItem = forretningsgangStatus.GetProperty(mappe.Id, "DoneDateTime");
                    if (dateItem != null)
                        mappe.ForrStatDataList.Remove(dateItem);
                }
            }
        }

        /// <summary>
        /// ChangeValue returns false when it did not change the property. A new DataItem holding
        /// the text and type code is then added to the folder.
        /// </summary>
        private void ChangeForrstatValue(ForretningsgangStatus forretningsgangStatus, string mappeid, string field, string valuestr, Brconsts valuetype)
        {
            if (!forretningsgangStatus.ChangeValue(mappeid, field, valuestr, valuetype))
            {
                var item = new DataItem
                {
                    PropName = field,
                    PropValue = valuestr,
                    PropType = (byte)valuetype
                };
                forretningsgangStatus.AddValue(mappeid, item);
            }
        }

        /// <summary>
        /// Works like ChangeForrstatValue, except the change path uses the overload without a type.
        /// The type code is applied only when the item is added.
        /// </summary>
        private void ChangeForrstatValueDateTime(ForretningsgangStatus forretningsgangStatus, string mappeid, string field, string valuestr, Brconsts valuetype)
        {
            if (!forretningsgangStatus.ChangeValue(mappeid, field, valuestr))
            {
                var item = new DataItem()
                {
                    PropName = field,
                    PropValue = valuestr,
                    PropType = (byte)valuetype
                };
                forretningsgangStatus.AddValue(mappeid, item);
            }
        }

        private void ResetFields(ForretningsgangStatus forretningsgangStatus)
        {
            foreach (var mappe in forretningsgangStatus)
            {
                // In LejerL only the properties listed in _resetList go back to their default; the
                // rest keep their values.
                if (mappe.Id == "LejerL")
                {
                    foreach (var item in mappe.ForrStatDataList)
                    {
                        if (_resetList.Contains(item.PropName))
                            item.SetToDefault();
                    }
                }
                // The folder type is tested separately from the id, so one folder can pass both
                // checks. In OtStrenge folders every value except those in _ignoreList becomes
                // "0".
                if (mappe.ObjektType == ObjektTyper.OtStrenge)
                {
                    foreach (var item in mappe.ForrStatDataList)
                    {
                        if (!_ignoreList.Contains(item.PropName))
                            item.PropValue = "0";
                    }
                }
            }
        }

        /// <summary>
        /// The value comes from the definition under fromName, or fromDefault when missing. It is
        /// written to the status under toName with the type code toType.
        /// </summary>
        private static void ChangeOrAddValue(ForretningsgangStatus forretningsgangStatus, BrData brData, string mappeid, string toName, string fromName, string fromDefault, Brconsts toType)
        {
            if (!forretningsgangStatus.ChangeValue(mappeid, toName, brData.GetValue(fromName, fromDefault), toType))
            {
                var newItem = new DataItem
                {
                    PropName = toName,
                    PropType = (byte)toType,
                    PropValue = brData.GetValue(fromName, fromDefault)
                };
                // Applies only on the add path: a value of "J" turns a false-typed item into
                // BrTypeBooleanTrue, and "N" turns a true-typed item into false. For example,
                // DigitalSignaturBenyttes with "J" is added as BrTypeBooleanTrue.
                if (toType == Brconsts.BrTypeBooleanFalse && newItem.PropValue.ToString() == "J")
                    newItem.PropType = (byte)Brconsts.BrTypeBooleanTrue;
                if (toType == Brconsts.BrTypeBooleanTrue && newItem.PropValue.ToString() == "N")
                    newItem.PropType = (byte)Brconsts.BrTypeBooleanFalse;
                forretningsgangStatus.AddValue(mappeid, newItem);
            }
        }

        /// <summary>
        /// Derives collection settings from the definition and the tenant's history, then writes
        /// them to the Lejer row whose id is the status RecordId.
        /// </summary>
        private void UpdateLejer(BrData brData, ForretningsgangStatus forretningsgangStatus, DateTime? indflytDato)
        {
            var antalTerminer = brData.GetValue("IndflytAntalTerminer", "12");
            var startMaaned = brData.GetValue("OpkrStdStartMd", "1");
            // The start month is stored as the KodeTabelGruppe of the code whose id is the
            // definition value; a null group becomes DBNull. A non-numeric value makes
            // Convert.ToInt32 throw.
            var startMaanedKode = GetKodeFromId(Convert.ToInt32(startMaaned));
            var metode = brData.GetValue("IndflytOpkrMetode", "0");
            var lobeDageFromDef = brData.GetValue("IndflytLobedage", "0");
            var istandPeriode = brData.GetValue("FraflytIstandPeriodePeriodeKode", "0");
            var rykForfaldTilLejerLobeDage = brData.GetValue("RykForfaldTilLejerLobedage", "false");
            var lobedageForEngangsPoster = brData.GetValue("LobedageForEngangsPoster", "0");
            var tidligsteForfaldEngangsPoster = brData.GetValue("TidligsteForfaldEngangsPoster", "0");
            var fraflytterLobeDage = GetFraflytterLobeDage(forretningsgangStatus.RecordId);
            var ejendomLobeDage = GetEjendomLobeDage(forretningsgangStatus.RecordId);
            // lobeDage feeds only the one-off due date. The @lobedage column below receives the
            // definition value as it stands.
            var lobeDage = GetLoebeDage(brData, fraflytterLobeDage, ejendomLobeDage, Convert.ToInt32(lobeDageFromDef));
            // Without a move-in date, today is used. From StartGuide a date is always passed,
            // because BogforFraflytterDato is not nullable.
            var indflytEngangDato = BeregnEngangsForfald(indflytDato ?? DateTime.Today, rykForfaldTilLejerLobeDage.Equals("true", StringComparison.InvariantCultureIgnoreCase), lobedageForEngangsPoster ,tidligsteForfaldEngangsPoster, lobeDage);
            var db = new BririZaDatabase(_server, _database, _username, _password, _integrated);
            using (var connection = db.DbConnection)
            {
                using (var command = new SqlCommand(string.Format(LjerUpdateSql, forretningsgangStatus.RecordId), connection))
                {
                    command.Parameters.AddWithValue("@antalTerminer", antalTerminer);
                    command.Parameters.AddWithValue("@startMd", (object)startMaanedKode.KodeTabelGruppe ?? DBNull.Value);
                    command.Parameters.AddWithValue("@metode", metode);
                    command.Parameters.AddWithValue("@lobedage", lobeDageFromDef);
                    command.Parameters.AddWithValue("@istandPeriode", istandPeriode);
                    command.Parameters.AddWithValue("@engangDato", indflytEngangDato);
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
        /// Finds the Lobedage of the nearest earlier tenant on the same lease: rows with a lower
        /// LejerNr, newest first, so the first row read is the one just before. The outer condition
        /// yields no row when the current tenant's status equals the LEJERSTATUS code in
        /// kodetabelgruppe 7.
        /// </summary>
        private int? GetFraflytterLobeDage(int lejerId)
        {
            var sb = new StringBuilder();
            sb.AppendLine("select P.Lobedage from Lejer P (NOLOCK)");
            sb.AppendLine("  join Lejer L (NOLOCK) on (P.SelskabNr = L.SelskabNr and P.EjendomNr = L.EjendomNr and P.LejemaalNr = L.LejemaalNr ");
            sb.AppendLine($"  and P.LejerNr < L.LejerNr and L.LejerID = {lejerId})");
            sb.AppendLine(" where L.LejerStatus <> (select top 1 kodeid from kode k (NOLOCK) where kodetabel = 'LEJERSTATUS' and kodetabelgruppe = 7)");
            sb.AppendLine(" order by P.LejerNr Desc");
            return GetValueFromSql(sb.ToString());
            
        }

        /// <summary>
        /// Returns the Lobedage of the property the tenant belongs to, matched on company and
        /// property numbers.
        /// </summary>
        private int? GetEjendomLobeDage(int lejerId)
        {
            var sb = new StringBuilder();
            sb.AppendLine("select  E.Lobedage from   Ejendom E (NOLOCK)");
            sb.AppendLine($"  join Lejer L (NOLOCK) on (E.SelskabNr = L.SelskabNr and E.EjendomNr = L.EjendomNr and L.LejerID = {lejerId})");
            return GetValueFromSql(sb.ToString());

        }

        /// <summary>
        /// Reads the first column of the first row. No row, or a NULL value, gives 0, so callers
        /// never get null from here and a missing value looks like 0.
        /// </summary>
        private int GetValueFromSql(string sql)
        {
            int retval = 0;
            var db = new BririZaDatabase(_server, _database, _username, _password, _integrated);
            using (var connection = db.DbConnection)
            {
                using (var command = new SqlCommand(sql, connection))
                {
                    connection.Open();
                    try
                    {
                        var reader = command.ExecuteReader();
                        if (reader.Read() && !reader.IsDBNull(0))
                        {
                            retval = reader.GetInt32(0);
                        }

                    }
                    finally
                    {
                        connection.Close();
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// Returns whatever GetKoderByKodeId gives for the id; GetLoebeDage and
        /// BeregnEngangsForfald read it as a code record.
        /// </summary>
        private Kode.Kode GetKodeFromId(int id)
        {
            var db = new BririZaDatabase(_server, _database, _username, _password, _integrated);
            var koder = new Koder(db.Connectionstring);
            return koder.GetKoderByKodeId(id);
        }

        /// <summary>
        /// Chooses days by the source read from the definition. pvIngen gives 0, pvFraflytter uses
        /// the earlier tenant's value, pvEjendom the property's value, and pvEjendomPrio the
        /// earlier tenant's first, then the property's. Both inputs come from GetValueFromSql, so
        /// they are 0 rather than null when missing. With pvEjendomPrio and no earlier tenant, the
        /// result is therefore 0, not the property value.
        /// </summary>
        private int GetLoebeDage(BrData brData, int? fraflytterLobeDage, int? ejendomLobeDage, int indflytLobedage)
        {
            int lobedage = 0;
            var lobeDagePvFrom = brData.GetValue("IndflytAntalTerminer", "12");
            if (lobeDagePvFrom != "pvIngen")
            {
                if (lobeDagePvFrom == "pvFraflytter" && fraflytterLobeDage != null)
                    lobedage = Convert.ToInt32(fraflytterLobeDage);
                else if (lobeDagePvFrom == "pvEjendom" && ejendomLobeDage != null)
                    lobedage = Convert.ToInt32(ejendomLobeDage);
                else if (lobeDagePvFrom == "pvEjendomPrio")
                {
                    if (fraflytterLobeDage != null)
                        lobedage = Convert.ToInt32(fraflytterLobeDage);
                    else if (ejendomLobeDage != null)
                        lobedage = Convert.ToInt32(ejendomLobeDage);
                }
                // A result of 0 falls back to the definition's own value. Example: pvEjendom with
                // a property value of 14 keeps 14, which is then looked up as a code id.
                if (lobedage == 0)
                    lobedage = indflytLobedage;
                // If a code with this id exists, its KodeId is returned; otherwise the plain
                // number is.
                var solvencyDaysKode = GetKodeFromId(lobedage);
                if (solvencyDaysKode != null)
                    return solvencyDaysKode.KodeId;
            }
            return lobedage;
        }

        /// <summary>
        /// Computes the one-off due date with three rules in order; the first that applies wins.
        /// Each rule shifts dato by a code's TagTekst through DateFunctions.RelativeDate. Example:
        /// tenant days off, lobedageForEngangsPoster "0" and tidligsteForfaldEngangsPoster "5"
        /// shift by code 5, then return the later of dato and the shifted date.
        /// </summary>
        private DateTime BeregnEngangsForfald(DateTime dato, bool rykForfaldTilLejerLobedage, string lobedageForEngangsPoster, string tidligsteForfaldEngangsPoster, int indflytLobedage)
        {
            // A plain number of days with no code of that id moves nothing; the next rule applies.
            var lejerKode = rykForfaldTilLejerLobedage && indflytLobedage > 0 ? GetKodeFromId(indflytLobedage) : null;
            if (lejerKode != null)
            {
                return new DateFunctions().RelativeDate(dato, lejerKode.TagTekst);
            }

            // Second rule: a positive code id here shifts the date unconditionally. "0" or an
            // empty string skips it, and a non-numeric value throws.
            if (!string.IsNullOrEmpty(lobedageForEngangsPoster))
            {
                var tmpLobedage = Convert.ToInt32(lobedageForEngangsPoster);
                if (tmpLobedage > 0)
                {
                    var rykKode = GetKodeFromId(tmpLobedage).TagTekst;
                    return new DateFunctions().RelativeDate(dato, rykKode);
                }
            }
            // Third rule: the shifted date acts as an earliest due date, so the result is never
            // before dato.
            if (!string.IsNullOrEmpty(tidligsteForfaldEngangsPoster))
            {
                var tmpLobedage = Convert.ToInt32(tidligsteForfaldEngangsPoster);
                if (tmpLobedage > 0)
                {
                    var rykKode = GetKodeFromId(tmpLobedage).TagTekst;
                    var tmpdato = new DateFunctions().RelativeDate(dato, rykKode);
                    return dato > tmpdato ? dato : tmpdato;
                }
            }
            // When no rule applies, the due date is the move-in date itself.
            return dato;
        }
    }

    /// <summary>
    /// Input to StartGuide. The lease is identified by LejemaalId when set, otherwise by SelskabNr,
    /// EjendomNr and LejemaalNr. The IndflytJur1 values are written to LejerL, and
    /// BogforFraflytterDato is both the copy date and the move-in date for the due-date
    /// calculation.
    /// </summary>
    public class Indflytningsdata
    {
        public int SelskabNr { get; set; }
        public int EjendomNr { get; set; }
        public int LejemaalNr { get; set; }
        public int? LejemaalId { get; set; }
        public string IndflytJur1Navn1 { get; set; }
        public string IndflytJur1Navn2 { get; set; }
        public string IndflytJur1Adresse1 { get; set; }
        public string IndflytJur1Adresse2 { get; set; }
        public string IndflytJur1PostNr { get; set; }
        public string IndflytJur1CprNr { get; set; }
        public string IndflytJur1TelefonPrivat { get; set; }
        public string IndflytJur1EMail { get; set; }
        public string IndflytJur1TelefonMobil { get; set; }
        public string BrugerInit { get; set; }
        public DateTime BogforFraflytterDato { get; set; }

    }
}

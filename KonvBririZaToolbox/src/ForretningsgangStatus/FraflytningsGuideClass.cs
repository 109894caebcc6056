/*
 * Runs a tenant move-out guide against the database in the constructor's settings. StartGuide
 * makes a guide status copy through ForrStat and loads it. It then clears inherited values and
 * phase completion marks, writes the move-out data to the Lejer row and the status, copies letter
 * numbers from the BrReader definition, and saves. UpdateGuide loads an existing status by id,
 * repeats only the data write without the resets, and saves. UpdateLetter writes a single
 * letter-sent date on the Lejer row.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;
using PritaRen;
using KonvBririZaToolbox.Db;
using KonvBririZaToolbox.BrReader;
using UsdDato;
using KonvBririZaToolbox.Generel;
using KonvBririZaToolbox.Kode;

namespace KonvBririZaToolbox.ForretningsgangStatus
{
    /// <summary>
    /// Holds only connection settings. Each public call builds its own database and status objects,
    /// so calls share no state beyond the five readonly fields.
    /// </summary>
    public class FraflytningsGuideClass
    {
        #region Private sql
        /// <summary>
        /// Composite format: {0} is the tenant id, {1} the date literal or the word null, and {2}
        /// the letter number that completes the column name. For example, letterno 3 targets
        /// FraflytBrev3AfsendtDato.
        /// </summary>
        private const string LejerUpdateDateSql = "Update Lejer Set FraflytBrev{2}AfsendtDato = {1} where lejerid = {0} ";
        /// <summary>
        /// Parameterized update that writes every move-out column at once and sets LejerStatus to
        /// the first kode id in table Lejerstatus with kodetabelgruppe 4.
        /// </summary>
        private const string LjerUpdateSql1 = "Update Lejer Set FraflytOpsagtDato= @FraflytOpsagtDato, FraflytFrigorDato = @FraflytFrigorDato, FraflytFrigorDatoNy = @FraflytFrigorDato, FraflytFrigorAarsag = @FraflytFrigorAarsag, FraflytOpsigAarsag = @FraflytOpsigAarsag, FraflytOpsigVarsel = @FraflytOpsigVarsel, FraflytIstandPeriode = @FraflytIstandPeriode, LejerStatus = (select top 1 kodeid from kode (NOLOCK) where kodetabel = 'Lejerstatus' and kodetabelgruppe = 4) where lejerid = @lejerid ";
        private const string LjerUpdateSql = "Update Lejer Set {0} where lejerid = @lejerid ";
        #endregion

        #region Constructors
        /// <summary>
        /// Only stores the settings; no connection is opened until a method needs one.
        /// </summary>
        public FraflytningsGuideClass(string server, string database, string username, string password, bool isIntegrated)
        {
            _server = server;
            _database = database;
            _username = username;
            _password = password;
            _integrated = isIntegrated;
        }   
        #endregion

        #region Public methords
        /// <summary>
        /// Returns an InfoMessages collection instead of throwing. Validate returns true for any
        /// input, so the only precondition checked here is that FraflytningDato has a value.
        /// </summary>
        public InfoMessages StartGuide(Fraflytningsdata data)
        {
            InfoMessages infomessages = new InfoMessages();
            if (Validate(infomessages, data))
            {
                try
                {
                    BririZaDatabase db = new BririZaDatabase(_server, _database, _username, _password, _integrated);
                    ForrStat forrStat = new ForrStat(db.Server, db.Database, db.UserName, db.Password, db.Integrated);
                    int forrStatId;
                    // Without a move-out date nothing is created and only an error message is
                    // returned.
                    if (!data.FraflytningDato.HasValue)
                    {
                        infomessages.AddError("Create Error fraflytningsdato skal udfyldes", "Lejer oprettelse", -1);
                    }
                    else
                    {
                        // The copy is dated one day after the move-out date, so 31 January gives 1
                        // February. The .Value is reached only after HasValue was checked.
                        forrStatId = forrStat.CreateFraflytGuideCopy(data.LejerId, (data.FraflytningDato?.AddDays(1)).Value, data.BrugerInit);
                        // Create Fristat object
                        ForretningsgangStatus forretningsgangStatus = new ForretningsgangStatus(db.Server, db.Database, db.UserName, db.Password, db.Integrated);
                        // The copy must be loaded before the reset steps below, because they work
                        // on the in-memory folders of this object.
                        forretningsgangStatus.LoadById(forrStatId);

                        // The order matters. Inherited values are cleared first, then phase Done
                        // marks. Next UpdateData writes the Lejer row and resets the Jur1 fields.
                        // Last, the letter numbers come from the definition. Save then persists
                        // all status changes together, while the Lejer update has already run
                        // directly against the database.
                        ResetFields(forretningsgangStatus);
                        ResetGuideStatus(forretningsgangStatus);
                        UpdateData(db, forretningsgangStatus, data, true);
                        UpdateForrStatFromforrDef(db, forretningsgangStatus, data.FraflytningDato);

                        forretningsgangStatus.Save();

                        // The new status id is returned in the success message so the caller can
                        // pass it to UpdateGuide.
                        infomessages.AddSucces("Start fraflytningsguide", "", forrStatId);
                    }
                }
                catch (Exception e)
                {
                    // Any failure becomes a flattened error text. Work done before the exception,
                    // such as the created copy or the Lejer update, is not rolled back here.
                    infomessages.AddError("Create Error", WinApiHelper.FlattenException(e), -1);
                }
            }
            return infomessages;
        }

        /// <summary>
        /// Updates an existing guide status. Because reset is false, the Jur1 fields and GemData
        /// are left as they are, and neither phase marks nor letter numbers are touched.
        /// </summary>
        public InfoMessages UpdateGuide(int forrStatId, Fraflytningsdata data)
        {
            InfoMessages infomessages = new InfoMessages();
            if (forrStatId <= 0)
            {
                infomessages.AddError("Input validation error", "forrStatId cannot be empty", -1);
            }
            else
            {
                try
                {
                    BririZaDatabase db = new BririZaDatabase(_server, _database, _username, _password, _integrated);
                    ForretningsgangStatus forretningsgangStatus = new ForretningsgangStatus(db.Server, db.Database, db.UserName, db.Password, db.Integrated);
                    // Load fristat
                    forretningsgangStatus.LoadById(forrStatId);
                    // Update
                    UpdateData(db, forretningsgangStatus, data, false);
                    // Save again
                    forretningsgangStatus.Save();
                    infomessages.AddSucces("Update fraflytningsguide", "", forrStatId);
                    // The success path returns here; only the error branches reach the final
                    // return.
                    return infomessages;
                }
                catch (Exception e)
                {
                    // Uses the same error title as StartGuide, so the two callers' errors look
                    // alike in the messages.
                    infomessages.AddError("Create Error", WinApiHelper.FlattenException(e), -1);
                }
            }
            return infomessages;
        }
        #endregion
        /// <summary>
        /// Reads LejerId and returns true without adding any message, so StartGuide's guarded block
        /// always runs.
        /// </summary>
        private bool Validate(InfoMessages infomessages, Fraflytningsdata data)
        {
            #region Create Validate
            _ = data.LejerId;
            return true;
            #endregion
        }

        #region Update letters

        /// <summary>
        /// Accepts letter numbers 1 through 8 only, since the number becomes part of the column
        /// name. Returns false both for an out-of-range number and for any database exception, so
        /// callers cannot tell the two apart.
        /// </summary>
        public bool UpdateLetter(int lejerid, int letterno, DateTime? date)
        {
            try
            {
                if (letterno < 1 || letterno > 8)
                {
                    return false;
                }
                // A null date writes SQL NULL. Otherwise the SqlHelper conversion is placed
                // literally into the statement text.
                string dateString = !date.HasValue ? "null" : SqlHelper.ConvertToSqlString(date);
                BririZaDatabase db = new BririZaDatabase(_server, _database, _username, _password, _integrated);
                // The using blocks dispose the command and connection; the explicit Close in
                // finally releases the connection even if the update throws.
                using (SqlConnection connection = db.DbConnection)
                using (SqlCommand command = new SqlCommand(
                    string.Format(LejerUpdateDateSql, lejerid, dateString, letterno),
                    connection))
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
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion
        #region Private methords

        /// <summary>
        /// Loads the flow definition referenced by the status's ForrDefId and uses its first entry.
        /// It then updates the Lejer row. With reset set, it also clears the Jur1 address, email
        /// and names and removes GemData from the LejerL folder.
        /// </summary>
        private void UpdateData(BririZaDatabase db, ForretningsgangStatus forretningsgangStatus, Fraflytningsdata data, bool reset)
        {
            BrReader.BrReader brReader = new BrReader.BrReader(db.Server, db.Database, db.UserName, db.Password, db.Integrated);
            BrData brData = brReader.LoadById(forretningsgangStatus.ForrDefId)[0];
            UpdateLejer(db, brData, forretningsgangStatus, data);
            if (reset)
            {
                // ChangeForrstatValue adds the field when it is missing, so after a reset each of
                // these exists in LejerL with 0 or an empty string.
                ChangeForrstatValue(forretningsgangStatus, "LejerL", "FraflytJur1AdresseID", "0", Brconsts.BrTypeInteger);
            }
            if (reset)
            {
                ChangeForrstatValue(forretningsgangStatus, "LejerL", "FraflytJur1EMail", "", Brconsts.BrTypeString8);
            }
            if (reset)
            {
                ChangeForrstatValue(forretningsgangStatus, "LejerL", "FraflytJur1Navn1", "", Brconsts.BrTypeString8);
            }
            if (reset)
            {
                ChangeForrstatValue(forretningsgangStatus, "LejerL", "FraflytJur1Navn2", "", Brconsts.BrTypeString8);
            }
            if (reset)
            {
                RemoveForrstatValue(forretningsgangStatus, "LejerL", "GemData");
            }
        }

        /// <summary>
        /// This overload uses a default-constructed BririZaDatabase, not the credentials given to
        /// this class's constructor.
        /// </summary>
        private void UpdateData(ForretningsgangStatus forretningsgangStatus, Fraflytningsdata data, bool reset)
        {
            // Open database
            BririZaDatabase db = new BririZaDatabase();
            UpdateData(db, forretningsgangStatus, data, reset);
        }

        /// <summary>
        /// Like the other parameterless overloads, this one opens a default BririZaDatabase instead
        /// of the configured one.
        /// </summary>
        private void UpdateForrStatFromforrDef(ForretningsgangStatus forretningsgangStatus, DateTime? fraflytDato)
        {
            // Open database
            BririZaDatabase db = new BririZaDatabase();
            UpdateForrStatFromforrDef(db, forretningsgangStatus, fraflytDato);
        }

        /// <summary>
        /// Copies letter numbers from definition fields into LejerL. For example, Brev1BrevNr fills
        /// Brev1Nr, with "0" passed as the fallback value, and fields are added when missing.
        /// </summary>
        private void UpdateForrStatFromforrDef(BririZaDatabase db, ForretningsgangStatus forretningsgangStatus, DateTime? fraflytDato)
        {
            BrReader.BrReader brReader = new BrReader.BrReader(db.Server, db.Database, db.UserName, db.Password, db.Integrated);
            BrData brData = brReader.LoadById(forretningsgangStatus.ForrDefId)[0];

            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "Brev1Nr", "Brev1BrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "Brev2Nr", "Brev2BrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "Brev3Nr", "Brev3BrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "Brev4Nr", "Brev4BrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "Brev5Nr", "Brev5BrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "Brev6Nr", "Brev6BrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "Brev7Nr", "Brev7BrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "Brev8Nr", "Brev8BrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "BrevOpsigelseNr", "FraflytOpgBrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "BrevSynNr", "BrevSynBrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "BrevIstandNr", "BrevIstandBrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "Brev8Nr", "Brev8BrevNr", "0", Brconsts.BrTypeInteger);

            // Both flags are forced to False so the restarted guide does not appear as already
            // address-updated or posted.
            ChangeForrstatValue(forretningsgangStatus, "LejerL", "FraflytAdresseOpdateret", "False", Brconsts.BrTypeBooleanFalse);
            ChangeForrstatValue(forretningsgangStatus, "LejerL", "FraflytBogfort", "False", Brconsts.BrTypeBooleanFalse);
        }

        /// <summary>
        /// Finds every component folder whose data list class is tguidefase, compared
        /// case-insensitively. It sets Done to false and removes the DoneUserInit and DoneDateTime
        /// entries, so each phase looks untouched. The removal works on the folder's own list while
        /// the loop walks the folders, not that list.
        /// </summary>
        private void ResetGuideStatus(ForretningsgangStatus forretningsgangStatus)
        {
            foreach (TuObjektMappe tuObjektMappe in forretningsgangStatus)
            {
                if (tuObjektMappe.ObjektType == ObjektTyper.OtKomponent
                    && tuObjektMappe.ForrStatDataList.ClassName.ToLower().Equals("tguidefase"))
                {
                    DataItem di = forretningsgangStatus.GetProperty(tuObjektMappe.Id, "Done");
                    if (di != null)
                    {
                        di.PropValue = false;
                    }
                    DataItem diInit = forretningsgangStatus.GetProperty(tuObjektMappe.Id, "DoneUserInit");
                    if (diInit != null)
                    {
                        tuObjektMappe.ForrStatDataList.Remove(diInit);
                    }
                    DataItem diDatetime = forretningsgangStatus.GetProperty(tuObjektMappe.Id, "DoneDateTime");
                    if (diDatetime != null)
                    {
                        tuObjektMappe.ForrStatDataList.Remove(diDatetime);
                    }
                }
            }
        }

        private void RemoveForrstatValue(ForretningsgangStatus forretningsgangStatus, string mappeid, string field)
        {
            // Remove value
            forretningsgangStatus.RemoveValue(mappeid, field);

        }

        /// <summary>
        /// Changes the value in place when ChangeValue returns true. Otherwise it appends a new
        /// DataItem, storing the Brconsts type as a byte.
        /// </summary>
        private void ChangeForrstatValue(ForretningsgangStatus forretningsgangStatus, string mappeid, string field, string valuestr, Brconsts valuetype)
        {
            // Change or set value
            if (!forretningsgangStatus.ChangeValue(mappeid, field, valuestr, valuetype))
            {
                DataItem dataItem = new DataItem
                {
                    PropName = field,
                    PropType = (byte)valuetype,
                    PropValue = valuestr
                };
                forretningsgangStatus.AddValue(mappeid, dataItem);
            }

        }

        /// <summary>
        /// Calls the ChangeValue overload without a type; valuetype is used only when a new item
        /// has to be added.
        /// </summary>
        private void ChangeForrstatValueDateTime(ForretningsgangStatus forretningsgangStatus, string mappeid, string field, string valuestr, Brconsts valuetype)
        {
            // Change or set value
            if (!forretningsgangStatus.ChangeValue(mappeid, field, valuestr))
            {
                DataItem dataItem = new DataItem
                {
                    PropName = field,
                    PropType = (byte)valuetype,
                    PropValue = valuestr
                };
                forretningsgangStatus.AddValue(mappeid, dataItem);
            }

        }

        /// <summary>
        /// In the LejerL folder, only the names in _resetList are set back to their defaults. In
        /// every OtStrenge folder, every item except the names in _ignoreList gets the string "0".
        /// The two checks are independent, so a folder matching both is processed twice.
        /// </summary>
        private void ResetFields(ForretningsgangStatus forretningsgangStatus)
        {
            foreach (TuObjektMappe tuObjektMappe in forretningsgangStatus)
            {
                // Reset special fields
                if (tuObjektMappe.Id == "LejerL")
                {
                    foreach (DataItem dataItem in tuObjektMappe.ForrStatDataList)
                    {
                        if (_resetList.Contains(dataItem.PropName))
                        {
                            dataItem.SetToDefault();
                        }
                    }
                }
                if (tuObjektMappe.ObjektType == ObjektTyper.OtStrenge)
                {
                    foreach (DataItem dataItem in tuObjektMappe.ForrStatDataList)
                    {
                        // Ignore special field
                        if (_ignoreList.Contains(dataItem.PropName))
                        {
                            continue;
                        }
                        dataItem.PropValue = "0";
                    }
                }
            }
        }

        /// <summary>
        /// The value is read from the definition with the given fallback. When a new item has to be
        /// added, a boolean type is matched to the value: BrTypeBooleanFalse with "J" becomes
        /// BrTypeBooleanTrue, and BrTypeBooleanTrue with "N" becomes false. Items changed in place
        /// keep the type passed in. Every call in UpdateForrStatFromforrDef passes BrTypeInteger,
        /// so those branches are not taken there.
        /// </summary>
        private static void ChangeOrAddValue(ForretningsgangStatus forretningsgangStatus, BrData brData, string mappeid, string toName, string fromName, string fromDefault, Brconsts toType)
        {
            if (!forretningsgangStatus.ChangeValue(mappeid, toName, brData.GetValue(fromName, fromDefault), toType))
            {
                DataItem dataItem = new DataItem
                {
                    PropName = toName,
                    PropType = (byte)toType,
                    PropValue = brData.GetValue(fromName, fromDefault)
                };
                if (toType == Brconsts.BrTypeBooleanFalse && dataItem.PropValue.ToString() == "J")
                {
                    dataItem.PropType = (byte)Brconsts.BrTypeBooleanTrue;
                }
                if (toType == Brconsts.BrTypeBooleanTrue && dataItem.PropValue.ToString() == "N")
                {
                    dataItem.PropType = (byte)Brconsts.BrTypeBooleanFalse;
                }
                forretningsgangStatus.AddValue(mappeid, dataItem);
            }

        }

        /// <summary>
        /// Falls back to today's date when no move-out date is given.
        /// </summary>
        private DateTime BeregnFrigorDato(DateTime? fraflytDato)
        {
            return fraflytDato.GetValueOrDefault(DateTime.Today);
        }

        /// <summary>
        /// Builds the SET list from only the supplied values, adding commas only between entries,
        /// and adds a parameter for each placeholder used. For example, if only OpsigelsesDato and
        /// IstandPeriode are set, the list is FraflytOpsagtDato, then FraflytIstandPeriode, then
        /// LejerStatus. Null members leave their columns unchanged.
        /// </summary>
        private void UpdateLejer(BririZaDatabase db, BrData brData, ForretningsgangStatus forretningsgangStatus, Fraflytningsdata data)
        {
            StringBuilder update = new StringBuilder("");
            // Opsigelsesdato
            if (data.OpsigelsesDato.HasValue)
            {
                update.Append("FraflytOpsagtDato = @FraflytOpsagtDato");
            }
            // Frigørelsesdato
            if (data.FraflytningDato.HasValue)
            {
                if (update.Length > 0)
                {
                    update.Append(",");
                }
                // One move-out date fills three columns from the same parameter.
                update.Append("FraflytFrigorDato = @FraflytFrigorDato, FraflytFrigorDatoNy = @FraflytFrigorDato");
                update.Append(",FraflytDatoAftalt = @FraflytFrigorDato");
            }
            // FraFlytDatoOnsket
            bool columnExist = BririZaDatabase.Exists(db.DbConnection, "SELECT * FROM INFORMATION_SCHEMA.COLUMNS  where table_Name = 'LEJER' and column_name = 'FraFlytDatoOnsket'", true);
            if (columnExist)
            {
                if (data.FraFlytDatoOnsket.HasValue)
                {
                    if (update.Length > 0)
                    {
                        update.Append(",");
                    }
                    update.Append("FraFlytDatoOnsket = @FraFlytDatoOnsket");
                }
            }
            // Fysisk fraflytningsårsag
            if (data.FraflytningsAarsag.HasValue)
            {
                if (update.Length > 0)
                {
                    update.Append(",");
                }
                update.Append("FraflytFrigorAarsag = @FraflytFrigorAarsag");
            }
            // Istand
            if (data.IstandPeriode.HasValue)
            {
                if (update.Length > 0)
                {
                    update.Append(",");
                }
                update.Append("FraflytIstandPeriode = @FraflytIstandPeriode");
            }
            // Opsigelsesårsag
            if (data.OpsigelsesAarsag.HasValue)
            {
                if (update.Length > 0)
                {
                    update.Append(",");
                }
                update.Append("FraflytOpsigAarsag = @FraflytOpsigAarsag");
            }
            // Opsigelsesvarsel
            if (data.OpsigelsesVarsel.HasValue)
            {
                if (update.Length > 0)
                {
                    update.Append(",");
                }
                update.Append("FraflytOpsigVarsel = @FraflytOpsigVarsel");
            }

            if (update.Length > 0)
            {
                update.Append(",");
            }
            // LejerStatus is appended unconditionally, so the SET list is never empty and the
            // following length check always passes. If no kode row matches, the subquery yields
            // NULL.
            update.Append("LejerStatus = (select top 1 kodeid from kode (NOLOCK) where kodetabel = 'Lejerstatus' and kodetabelgruppe = 4) ");

            // Kun hvis der er noget at opdatere
            if (update.Length > 0)
            {
                using (SqlConnection connection = db.DbConnection)
                using (SqlCommand command = new SqlCommand(
                    string.Format(LjerUpdateSql, update),
                    connection))
                {
                    // The row key comes from the status's RecordId, not from data.LejerId.
                    command.Parameters.Add("@lejerid", System.Data.SqlDbType.Int).Value = forretningsgangStatus.RecordId;
                    if (data.FraflytningDato.HasValue)
                    {
                        // This single parameter serves FraflytFrigorDato, FraflytFrigorDatoNy and
                        // FraflytDatoAftalt.
                        command.Parameters.Add("@FraflytFrigorDato", System.Data.SqlDbType.DateTime).Value = data.FraflytningDato;
                    }
                    if (data.OpsigelsesDato.HasValue)
                    {
                        command.Parameters.Add("@FraflytOpsagtDato", System.Data.SqlDbType.DateTime).Value = data.OpsigelsesDato;
                    }
                    if (data.FraflytningsAarsag.HasValue)
                    {
                        command.Parameters.Add("@FraflytFrigorAarsag", System.Data.SqlDbType.Int).Value = data.FraflytningsAarsag;
                    }
                    if (data.IstandPeriode.HasValue)
                    {
                        command.Parameters.Add("@FraflytIstandPeriode", System.Data.SqlDbType.Int).Value = data.IstandPeriode;
                    }
                    if (data.OpsigelsesAarsag.HasValue)
                    {
                        command.Parameters.Add("@FraflytOpsigAarsag", System.Data.SqlDbType.Int).Value = data.OpsigelsesAarsag;
                    }
                    if (data.OpsigelsesVarsel.HasValue)
                    {
                        command.Parameters.Add("@FraflytOpsigVarsel", System.Data.SqlDbType.Int).Value = data.OpsigelsesVarsel;
                    }
                    // FraFlytDatoOnsket
                    if (columnExist)
                    {
                        if (data.FraFlytDatoOnsket.HasValue)
                        {
                            command.Parameters.Add("@FraFlytDatoOnsket", System.Data.SqlDbType.DateTime).Value = data.FraFlytDatoOnsket;
                        }
                    }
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
        /// Overload that opens a default BririZaDatabase before delegating.
        /// </summary>
        private void UpdateLejer(BrData brData, ForretningsgangStatus forretningsgangStatus, Fraflytningsdata data)
        {
            // Open database
            BririZaDatabase db = new BririZaDatabase();
            UpdateLejer(db, brData, forretningsgangStatus, data);
        }

        /// <summary>
        /// Joins earlier tenants (lower LejerNr) on the same company, property and lease as the
        /// given tenant. Sorting by LejerNr descending makes the first row the nearest predecessor.
        /// The status filter is on the given tenant, so a tenant with the group 7 status yields no
        /// rows and the result is 0.
        /// </summary>
        private int? GetFraflytterLobeDage(int lejerId)
        {
            StringBuilder query = new StringBuilder();
            query.AppendLine("select P.Lobedage from Lejer P (NOLOCK)");
            query.AppendLine("  join Lejer L (NOLOCK) on (P.SelskabNr = L.SelskabNr and P.EjendomNr = L.EjendomNr and P.LejemaalNr = L.LejemaalNr ");
            query.AppendLine("  and P.LejerNr < L.LejerNr and L.LejerID = " + lejerId + ")");
            query.AppendLine(" where L.LejerStatus <> (select top 1 kodeid from kode k (NOLOCK) where kodetabel = 'LEJERSTATUS' and kodetabelgruppe = 7)");
            query.AppendLine(" order by P.LejerNr Desc");
            return GetValueFromSql(query.ToString());
        }

        /// <summary>
        /// Takes Lobedage from the property row that shares the tenant's company and property
        /// number.
        /// </summary>
        private int? GetEjendomLobeDage(int lejerId)
        {
            StringBuilder query = new StringBuilder();
            query.AppendLine("select  E.Lobedage from   Ejendom E (NOLOCK)");
            query.AppendLine("  join Lejer L (NOLOCK) on (E.SelskabNr = L.SelskabNr and E.EjendomNr = L.EjendomNr and L.LejerID = " + lejerId + ")");
            return GetValueFromSql(query.ToString());
        }

        /// <summary>
        /// Reads only the first column of the first row. It returns 0 when there is no row or the
        /// value is NULL. GetInt32 expects an int column and throws on another type.
        /// </summary>
        private int GetValueFromSql(string sql)
        {
            int result = 0;
            BririZaDatabase bririZaDatabase = new BririZaDatabase();
            using (SqlConnection connection = bririZaDatabase.DbConnection)
            using (SqlCommand command = new SqlCommand(sql, connection))
            {
                connection.Open();
                try
                {
                    SqlDataReader dataReader = command.ExecuteReader();
                    if (dataReader.Read() && !dataReader.IsDBNull(0))
                    {
                        result = dataReader.GetInt32(0);
                    }
                }
                finally
                {
                    connection.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// Returns null for any field name.
        /// </summary>
        private DateTime? GetDateTimeFieldValue(string fieldname)
        {
            return null;
        }

        /// <summary>
        /// Looks up a kode by id through Koders on the default database's connection string.
        /// </summary>
        private Kode.Kode GetKodeFromId(int id)
        {
            BririZaDatabase db = new BririZaDatabase();
            Koder koder = new Koder(db.Connectionstring);
            return koder.GetKoderByKodeId(id);
        }

        /// <summary>
        /// Chooses the due date in order. First, if moving is requested and indflytLobedage is
        /// positive, that code's TagTekst is applied to the date. Next comes a positive
        /// lobedageForEngangsPoster code. Next, a positive earliest-due code is applied but may not
        /// move the date earlier. Otherwise the date is returned unchanged. Non-numeric code
        /// strings make Convert.ToInt32 throw.
        /// </summary>
        private DateTime BeregnEngangsForfald(DateTime dato, bool rykForfaldTilLejerLobedage, string lobedageForEngangsPoster, string tidligsteForfaldEngangsPoster, int indflytLobedage)
        {
            if (rykForfaldTilLejerLobedage && indflytLobedage > 0)
            {
                // Beregn forfald
                string datecodestr = GetKodeFromId(indflytLobedage).TagTekst;
                return new DateFunctions().RelativeDate(dato, datecodestr);
            }
            if (!String.IsNullOrEmpty(lobedageForEngangsPoster))
            {
                // Beregn forfald
                int datecode = Convert.ToInt32(lobedageForEngangsPoster);
                if (datecode > 0)
                {
                    // Beregn forfald
                    string datecodestr = GetKodeFromId(datecode).TagTekst;
                    return new DateFunctions().RelativeDate(dato, datecodestr);
                }
            }
            // Beregn forfald
            if (!String.IsNullOrEmpty(tidligsteForfaldEngangsPoster))
            {
                int datecode = Convert.ToInt32(tidligsteForfaldEngangsPoster);
                if (datecode > 0)
                {
                    string datecodestr = GetKodeFromId(datecode).TagTekst;
                    DateTime datex = new DateFunctions().RelativeDate(dato, datecodestr);
                    // Keeps the later date. With dato 10 March, a relative result of 1 March gives
                    // 10 March, while 15 March gives 15 March.
                    return dato > datex ? dato : datex;
                }
            }
            return dato;
        }
        #endregion
        #region Private fields
        /// <summary>
        /// Connection settings from the constructor, passed to every configured BririZaDatabase
        /// built here.
        /// </summary>
        private readonly string _server;
        private readonly string _database;
        private readonly string _username;
        private readonly string _password;
        /// <summary>
        /// LejerL and OtStrenge field names that ResetFields leaves untouched when zeroing string
        /// folders.
        /// </summary>
        private readonly List<string> _ignoreList = new List<string> {"StatusSLVersion"};
        /// <summary>
        /// LejerL fields that ResetFields returns to their defaults on a new guide.
        /// </summary>
        private readonly List<string> _resetList = new List<string>
            {
                "LejerAdresseID", "Jur2AdresseID", "SamleverAdresseID", "IfErindringIdKontraktRetur", "IfErindringIdLejerBetaling"
            };
        private readonly bool _integrated;
        #endregion
    }

    /// <summary>
    /// Input for StartGuide and UpdateGuide. Each null value leaves its Lejer column unchanged.
    /// FraflytningDato is required by StartGuide, and BrugerInit is passed along when the guide
    /// copy is created.
    /// </summary>
    public class Fraflytningsdata
    {
        #region Public properties
        public int LejerId { get; set; }
        public int? OpsigelsesAarsag { get; set; }
        public int? OpsigelsesVarsel { get; set; }
        public int? FraflytningsAarsag { get; set; }
        public int? IstandPeriode { get; set; }
        public string BrugerInit { get; set; }
        public DateTime? FraflytningDato { get; set; }
        public DateTime? OpsigelsesDato { get; set; }
        public DateTime? FraFlytDatoOnsket { get; set; }

        #endregion

    }
}

/*
 * Loads the record for one forrstatid through BrReader and flattens a fixed set of its fields into
 * one text string of "name=value|" pairs. CreateUpdateData stores the first loaded record in
 * _brData and then calls GetValue once per output field, so GetValue only works after that
 * assignment. GetValue maps each output name to the record field it is read from and passes "0" as
 * the default value.
 */
using System;
using System.Text;

namespace KonvBririZaToolbox.BrReader
{
    public class IndflytningUpdater
    {
        /// <summary>
        /// Connection settings kept so that each CreateUpdateData call can open its own BrReader.
        /// </summary>
        private readonly string _server;
        private readonly string _database;
        private readonly string _user;
        private readonly string _psw;
        private readonly bool _integrated;
        private readonly string _connectionString;
        /// <summary>
        /// Set by CreateUpdateData and read by GetValue. It is null until the first
        /// CreateUpdateData call.
        /// </summary>
        private BrData _brData;

        public IndflytningUpdater(string server, string database, string user, string psw, bool integrated = false)
        {
            _server = server;
            _database = database;
            _user = user;
            _psw = psw;
            _integrated = integrated;
            // The connection string is built once here but never used, because CreateUpdateData
            // hands the raw credentials to BrReader instead.
            _connectionString = integrated
                ? "Persist Security Info=False;Integrated Security=True;Initial Catalog=" + database + ";Data Source=" +
                  server
                : "Persist Security Info=False;User ID=" + user + ";Password=" + psw + ";Initial Catalog=" + database +
                  ";Data Source=" + server;
        }


        /// <summary>
        /// Builds one "field=value" pair. The value is looked up under brFieldname, or under field
        /// when brFieldname is null or empty. For example, GetValue("Brev1Nr", "0", "Brev1BrevNr")
        /// reads Brev1BrevNr from the record and returns "Brev1Nr=&lt;value&gt;|". When addSep is
        /// false the trailing "|" is left off.
        /// </summary>
        private string GetValue(string field, string defaultvalue, string brFieldname = "", bool addSep = true)
        {
            var fieldname = brFieldname;

            if (String.IsNullOrEmpty(fieldname))
                fieldname = field;
            if (addSep)
                return field + "="+_brData.GetValue(fieldname, defaultvalue) + "|";
            return field + "="+ _brData.GetValue(fieldname, defaultvalue);
        }

        public string CreateUpdateData(int forrstatid)
        {

            // A new reader is created on each call, so nothing is cached between calls for
            // different forrstatid values.
            var reader = new BrReader(_server, _database, _user, _psw, _integrated);
            var brlist = reader.LoadforrDefByForrStatId(forrstatid);
            // Only the first returned record is used, and any further records are ignored.
            _brData = brlist[0];
            var sb = new StringBuilder("");
            // The twenty letter slots are written under the names Brev1Nr to Brev20Nr but read
            // from the fields Brev1BrevNr to Brev20BrevNr.
            sb.Append(GetValue("Brev1Nr", "0", "Brev1BrevNr"));
            sb.Append(GetValue("Brev2Nr", "0", "Brev2BrevNr"));
            sb.Append(GetValue("Brev3Nr", "0", "Brev3BrevNr"));
            sb.Append(GetValue("Brev4Nr", "0", "Brev4BrevNr"));
            sb.Append(GetValue("Brev5Nr", "0", "Brev5BrevNr"));
            sb.Append(GetValue("Brev6Nr", "0", "Brev6BrevNr"));
            sb.Append(GetValue("Brev7Nr", "0", "Brev7BrevNr"));
            sb.Append(GetValue("Brev8Nr", "0", "Brev8BrevNr"));
            sb.Append(GetValue("Brev9Nr", "0", "Brev9BrevNr"));
            sb.Append(GetValue("Brev10Nr", "0", "Brev10BrevNr"));
            sb.Append(GetValue("Brev11Nr", "0", "Brev11BrevNr"));
            sb.Append(GetValue("Brev12Nr", "0", "Brev12BrevNr"));
            sb.Append(GetValue("Brev13Nr", "0", "Brev13BrevNr"));
            sb.Append(GetValue("Brev14Nr", "0", "Brev14BrevNr"));
            sb.Append(GetValue("Brev15Nr", "0", "Brev15BrevNr"));
            sb.Append(GetValue("Brev16Nr", "0", "Brev16BrevNr"));
            sb.Append(GetValue("Brev17Nr", "0", "Brev17BrevNr"));
            sb.Append(GetValue("Brev18Nr", "0", "Brev18BrevNr"));
            sb.Append(GetValue("Brev19Nr", "0", "Brev19BrevNr"));
            sb.Append(GetValue("Brev20Nr", "0", "Brev20BrevNr"));
            sb.Append(GetValue("BogforFraflytter","0", "BogforFraflytter"));
            // From here on, no brFieldname is passed, so each value is read under the same name it
            // is written as.
            sb.Append(GetValue("FraflytSynsFristPeriodeKode", "0"));
            sb.Append(GetValue("OpkrForsteTermin", "0"));
            sb.Append(GetValue("OpkrForsteTerminSeparat", "0"));
            sb.Append(GetValue("LejeKontraktBrevNr", "0"));
            sb.Append(GetValue("LejeKontraktRykkerBrevNr", "0"));
            sb.Append(GetValue("LejeKontraktAnnullerBrevNr", "0"));
            sb.Append(GetValue("IndflytOpkrBrevNr", "0"));
            sb.Append(GetValue("IndflytOpkrOrdinaerBrevNr", "0"));
            sb.Append(GetValue("IndflytOpkrRykkerBrevNr", "0"));
            sb.Append(GetValue("NoglerUdleveretBrevNr", "0"));
            sb.Append(GetValue("AdresseFunktionAfsnit2", "0"));
            sb.Append(GetValue("AdresseFunktionAfsnit3", "0"));
            sb.Append(GetValue("DigitalSignaturBenyttes", "0"));
            sb.Append(GetValue("AdresseFunktionAfsnit3", "0"));
            sb.Append(GetValue("AdresseFunktionAfsnit3", "0"));
            sb.Append(GetValue("AdresseFunktionAfsnit3", "0"));
            sb.Append(GetValue("AdresseFunktionAfsnit3", "0"));

            // Every call above keeps addSep at true, so the string ends with "|", as in
            // "Brev1Nr=...|Brev2Nr=...|...|AdresseFunktionAfsnit3=...|".
            return sb.ToString();


        }

    }
}

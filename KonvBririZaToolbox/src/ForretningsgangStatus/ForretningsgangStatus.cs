using System;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using KonvBririZaToolbox.BrReader;
using KonvBririZaToolbox.Db;
using KonvBririZaToolbox.Extensions;

namespace KonvBririZaToolbox.ForretningsgangStatus
{
    /// <summary>
    /// One workflow status (a ForrStat row): its archive, the definition it was made from and the
    /// record it belongs to. Values are changed per folder (archive object id) and written back
    /// with Save.
    /// </summary>
    public class ForretningsgangStatus : ForrstatData
    {
        private readonly BririZaDatabase _db;
        private readonly ForrStat _forrStat;

        public int ForrStatId { get; private set; }
        public int ForrDefId { get; private set; }
        public int RecordId { get; private set; }

        public ForretningsgangStatus(string server, string database, string username, string password, bool integrated)
        {
            _db = new BririZaDatabase(server, database, username, password, integrated);
            _forrStat = new ForrStat(server, database, username, password, integrated);
        }

        public void LoadById(int forrStatId)
        {
            using (var connection = new SqlConnection(_db.Connectionstring))
            using (var command = connection.CreateCommand())
            {
                command.Parameters.AddWithValue("ForrStatId", forrStatId);
                command.CommandText = "SELECT ForrDefId, RecordId, ForrStatArkiv FROM ForrStat (NOLOCK) WHERE ForrStatId = @ForrStatId";
                connection.Open();
                using (var reader = command.ExecuteReader())
                {
                    if (!reader.Read())
                        throw new Exception("ForrStat " + forrStatId + " findes ikke");

                    ForrStatId = forrStatId;
                    ForrDefId = Convert.ToInt32(reader.GetValue(0));
                    RecordId = Convert.ToInt32(reader.GetValue(1));
                    LoadFromStream(reader.GetStream(2));
                }
            }
        }

        /// <summary>
        /// Rebuilds each object's stream from its values and stores the archive on the row.
        /// </summary>
        public void Save()
        {
            foreach (var mappe in this)
            {
                var stream = mappe.CreateStreamData();
                if (stream != null)
                    mappe.ObjektStream = stream;
            }
            _forrStat.UpdateGuide(ForrStatId, this);
        }

        /// <summary>
        /// Null when the folder or the property (compared without case) is missing.
        /// </summary>
        public DataItem GetProperty(string mappeid, string propName)
        {
            return this.FirstOrDefault(m => m.Id == mappeid)?.ForrStatDataList
                .FirstOrDefault(i => string.Equals(i.PropName, propName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Sets an existing property from its text, as the given type or else as its own type.
        /// Returns false when the property is missing.
        /// </summary>
        public bool ChangeValue(string mappeid, string field, string valuestr, Brconsts? valuetype = null)
        {
            var item = GetProperty(mappeid, field);
            if (item == null)
                return false;
            if (valuetype.HasValue)
                item.PropType = (byte)valuetype.Value;
            SetValue(item, valuestr);
            return true;
        }

        public void AddValue(string mappeid, DataItem item)
        {
            var mappe = this.FirstOrDefault(m => m.Id == mappeid);
            if (mappe == null)
                throw new Exception("Mappen '" + mappeid + "' findes ikke");
            if (item.PropValue is string s)
                SetValue(item, s);
            mappe.ForrStatDataList.Add(item);
        }

        public void RemoveValue(string mappeid, string field)
        {
            var item = GetProperty(mappeid, field);
            if (item != null)
                this.First(m => m.Id == mappeid).ForrStatDataList.Remove(item);
        }

        /// <summary>
        /// Text to the item's type: "True"/"False" and "J"/"N" for booleans, a number for the
        /// integer types, a date in the current UI culture for the date types.
        /// </summary>
        private static void SetValue(DataItem item, string valuestr)
        {
            switch ((Brconsts)item.PropType)
            {
                case Brconsts.BrTypeBooleanFalse:
                case Brconsts.BrTypeBooleanTrue:
                    item.PropValue = valuestr.JaNejStrengTilNullableBoolean() ?? bool.Parse(valuestr);
                    break;
                case Brconsts.BrTypeByte:
                case Brconsts.BrTypeInteger16:
                case Brconsts.BrTypeInteger:
                    item.PropValue = Convert.ToInt32(valuestr, CultureInfo.InvariantCulture);
                    break;
                case Brconsts.BrTypeOaDate:
                case Brconsts.BrTypeDateTime:
                    item.PropValue = Convert.ToDateTime(valuestr, CultureInfo.CurrentUICulture);
                    break;
                default:
                    item.PropValue = valuestr;
                    break;
            }
        }
    }
}

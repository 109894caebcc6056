using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace KonvBririZaToolbox.BrReader
{
    public class BrData : List<TuObjektMappe>
    {
        /// <summary>
        /// Only the first object in the archive is changed.
        /// </summary>
        public void ChangeValue(string key, string value)
        {
            if (Count > 0)
            {
                this[0].ChangeValue(key, value);
            }
        }

        public string GetValue(string key, string defaultvalue)
        {
            if (Count > 0)
            {
                bool found = false;
                int idx = 0;
                KeyValuePair<string, string> pair = new KeyValuePair<string, string>();
                while (!found)
                {
                    // Searches the objects in order and stops at the first one whose list contains
                    // the key, compared without regard to case. When no object contains it, pair ends
                    // as the default pair and defaultvalue is returned.
                    pair = this[idx++].DataList.FirstOrDefault(k => k.Key.ToLower().Equals(key.ToLower()));
                    if (idx >= Count || !string.IsNullOrWhiteSpace(pair.Key))
                    {
                        found = true;
                    }
                }

                // The stored flags "J" and "N" are mapped to "true" and "false", so callers can
                // parse them as booleans.
                if (pair.Value == "J")
                {
                    return "true";
                }
                if (pair.Value == "N")
                {
                    return "false";
                }

                return string.IsNullOrEmpty(pair.Value) ? defaultvalue : pair.Value;
            }
            // An empty archive returns "" rather than defaultvalue.
            return string.Empty;
        }

        public byte[] ToBytes()
        {
            MemoryStream stream = new MemoryStream();
            // Layout: the signature, then for each object its type, id, caption, a length and the
            // raw data bytes.
            ValdafenDelphiSysStream.StreamWriteInteger(stream, ValdafenDelphiSysArkiv.ArkivSignature1);
            foreach (var mappe in this)
            {
                ValdafenDelphiSysStream.StreamWriteInteger(stream, System.Convert.ToInt32(mappe.ObjektType));
                ValdafenDelphiSysStream.StreamWriteStr(stream, mappe.Id);
                ValdafenDelphiSysStream.StreamWriteStr(stream, mappe.Caption);
                ValdafenDelphiSysStream.StreamWriteInteger(stream, System.Convert.ToInt32(mappe.ObjektStream.Length));
                if (mappe.ObjektStream.Length > 0)
                {
                    // Rewinds each object stream so the whole of it is copied whatever its current
                    // position is.
                    mappe.ObjektStream.Position = 0;
                    mappe.ObjektStream.CopyTo(stream, System.Convert.ToInt32(mappe.ObjektStream.Length));
                }
            }
            stream.Position = 0;
            return DelphiStreamUtil.ReadFully(stream, stream.Length);
        }
    }
}

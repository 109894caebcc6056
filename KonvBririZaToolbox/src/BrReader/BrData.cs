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
                KeyValuePair<string, string> p = new KeyValuePair<string, string>();
                while (!found)
                {
                    // Searches the objects in order and stops at the first one whose list contains
                    // the key, compared without regard to case. When no object contains it, p ends
                    // as the default pair and defaultvalue is returned.
                    p = this[idx++].DataList.FirstOrDefault(k => k.Key.ToLower().Equals(key.ToLower()));
                    if (idx >= Count || !string.IsNullOrWhiteSpace(p.Key))
                    {
                        found = true;
                    }
                }

                // The stored flags "J" and "N" are mapped to "true" and "false", so callers can
                // parse them as booleans.
                if (p.Value == "J")
                {
                    return "true";
                }
                if (p.Value == "N")
                {
                    return "false";
                }

                return string.IsNullOrEmpty(p.Value) ? defaultvalue : p.Value;
            }
            // An empty archive returns "" rather than defaultvalue.
            return string.Empty;
        }

        public byte[] ToBytes()
        {
            MemoryStream stream = new MemoryStream();
            // Layout: the signature, then for each object its type, id, caption, a length and the
            // raw data bytes. This is the same layout the sysparam SQL above reads.
            ValdafenDelphiSysStream.StreamWriteInteger(stream, System.Convert.ToInt32(ValdafenDelphiSysArkiv.ArkivSignature1));
            foreach (var t in this)
            {
                ValdafenDelphiSysStream.StreamWriteInteger(stream, System.Convert.ToInt32(t.ObjektType));
                ValdafenDelphiSysStream.StreamWriteStr(stream, t.Id);
                ValdafenDelphiSysStream.StreamWriteStr(stream, t.Caption);
                ValdafenDelphiSysStream.StreamWriteInteger(stream, System.Convert.ToInt32(t.ObjektStream.Length));
                if (t.ObjektStream.Length > 0)
                {
                    // Rewinds each object stream so the whole of it is copied whatever its current
                    // position is.
                    t.ObjektStream.Position = 0;
                    t.ObjektStream.CopyTo(stream, System.Convert.ToInt32(t.ObjektStream.Length));
                }
            }
            stream.Position = 0;
            return DelphiStreamUtil.ReadFully(stream, stream.Length);
        }
    }
}

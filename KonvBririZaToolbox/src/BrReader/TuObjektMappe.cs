/*
 * Holds one stored object entry (Id, Caption, a binary ObjektStream and its text form Data) and
 * converts it between a Delphi-style component stream and a list of typed name/value items.
 * ForrStatDataList parses ObjektStream lazily. When the stream does not start with the "TPF0"
 * signature, it falls back to parsing Data as CRLF-separated name=value lines. CreateStreamData
 * writes the list back, either in the same binary layout or as text lines, depending on
 * ObjektType. DataList and ChangeValue work on the Data text alone. Both lists are cached after
 * their first read, so later ChangeValue edits to Data are not reflected in them.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;

namespace KonvBririZaToolbox.BrReader
{
    [Serializable]
    public class TuObjektMappe
    {
        /// <summary>
        /// Cache for DataList. It stays null until the first read of DataList.
        /// </summary>
        private Dictionary<string, string> _dataList = null;

        public string Id { get; set; }

        public string Caption { get; set; }

        /// <summary>
        /// Read by ForrStatDataList on first access, which also moves its position. It must be set
        /// before that access.
        /// </summary>
        public MemoryStream ObjektStream { get; set; }

        /// <summary>
        /// Text form of the entry as name=value lines. It is read by DataList and by the
        /// ForrStatDataList fallback, and ChangeValue edits it in place.
        /// </summary>
        public string Data { get; set; }

        /// <summary>
        /// Parses Data into a dictionary on the first read and returns the cached result after
        /// that. A second line with the same name makes Dictionary.Add throw, and a null Data
        /// throws on Replace.
        /// </summary>
        public Dictionary<string, string> DataList
        {
            get
            {
                if (_dataList != null)
                    return _dataList;

                Dictionary<string, string> varlist = new Dictionary<string, string>();

                // Dropping every LF and splitting on CR handles both CRLF and bare CR endings. A
                // bare LF, however, joins two lines: "A=1\nB=2" becomes the single entry A =
                // "1B=2".
                string[] lines = Data.Replace("\n","").Split('\r');

                foreach (string line in lines)
                {
                    // Only the first "=" splits the line, so "B=x=y" yields B = "x=y". Lines with
                    // no "=" are skipped here, unlike in the ForrStatDataList fallback.
                    int i = line.IndexOf("=",StringComparison.Ordinal);
                    if (i < 0)
                        continue;
                    string varname = line.Substring(0, i);
                    string val = line.Substring(i + 1);
                    varlist.Add(varname, val);
                }

                _dataList = varlist;

                return varlist;
            }

        }

        /// <summary>
        /// Cache for ForrStatDataList. The property setter can replace it, for example with an
        /// edited list before CreateStreamData is called.
        /// </summary>
        private DataList _forrStatDataList;

        public DataList ForrStatDataList
        {
            get
            {
                if (_forrStatDataList == null)
                {
                    // The stream position is reset because earlier reads or writes may have moved
                    // it.
                    ObjektStream.Position = 0;
                    _forrStatDataList = ReadForrStream(ObjektStream);
                    //the stream has been converted to the class DataList

                    if (_forrStatDataList == null)
                    {
                        // This fallback list takes its name from Id and its text from Data, and
                        // every item gets PropType 0.
                        _forrStatDataList = new DataList
                        {
                            Name = Id,
                            ClassName = "TStringList",
                            Stream = ObjektStream,
                            StringData = Data
                        };


                        // Lines are split on CRLF, so a bare LF stays inside a value. Only the first
                        // "=" splits a line, and a line without "=" is kept as a name with an empty
                        // value.
                        string[] lines = _forrStatDataList.StringData.Replace("\r\n", "|").Split('|');

                        foreach (string line in lines)
                        {
                            // Empty entries are skipped, such as the one produced after a trailing
                            // CRLF.
                            if (!String.IsNullOrEmpty(line))
                            {
                                var data = line.Split(new[] { '=' }, 2);

                                _forrStatDataList.Add(new DataItem() { PropName = data[0], PropType = 0, PropValue = data.Length > 1 ? data[1] : "" });

                            }
                        }

                    }
                }

                return _forrStatDataList;

            }
            set { _forrStatDataList = value; }
        }

        private static readonly Dictionary<string, int> SeperatorLengths = new Dictionary<string, int>
    {
        { "IndflytJur1Navn1", 2 },
        { "IndflytJur1Adresse1", 2 },
        { "IndflytJur1PostNr", 2 },
        { "IndflytJur1EMail", 2 },
        { "IndflytJur1TelefonPrivat", 2 },
    };

        /// <summary>
        /// StreamReadByte returns its bytes reversed, and ReverseBytes flips them back into stream
        /// order. The first four bytes are then compared, without regard to case, with "tpf0". A
        /// stream shorter than four bytes leaves zeros in the buffer, so it fails the test and
        /// returns null, and ForrStatDataList then uses its text fallback.
        /// </summary>
        public DataList ReadForrStream(MemoryStream nyobjektStream)
        {

            nyobjektStream.Seek(0, SeekOrigin.Begin);
            var preamble = ValdafenDelphiSysStream.StreamReadByte(nyobjektStream, 4);

            string filesignature = Encoding.GetEncoding(1252).GetString(ValdafenDelphiSysStream.ReverseBytes(preamble)).ToLower();
            
            if (filesignature.Equals("tpf0"))
                return ReadForrStreamClass(nyobjektStream);

            return null; //not stream or class 

        }

        /// <summary>
        /// Reads the binary layout in this order: the class name with a one-byte length, an
        /// optional object name, then fields of name (one-byte length), type byte and value. Fields
        /// are read until an empty name or the end of the stream. A type byte with no matching case
        /// adds no item and consumes no value bytes.
        /// </summary>
        public DataList ReadForrStreamClass(MemoryStream objektStream)
        {

            // Position 4 is set directly, so the method skips the signature even when it is called
            // without ReadForrStream.
            objektStream.Position = 4;

            var result = new DataList();

            var str = ValdafenDelphiSysStream.StreamReadByteStr(objektStream);

            result.ClassName = str;

            // One byte is read ahead to test for a name. A zero byte means the name is absent, and
            // that byte stays consumed.
            var len = ValdafenDelphiSysStream.StreamReadByte(objektStream);

            if (len != 0)
            {

                // Stepping back one byte lets StreamReadStr8 read the same byte again as the
                // length of the name.
                objektStream.Position -= 1;

                    str = ValdafenDelphiSysStream.StreamReadStr8(objektStream);
                    result.Name = str;

            }

            while (objektStream.Position < objektStream.Length)
            {

                //read the name of the field as a string with a leading char at position 0
                var fldname = ValdafenDelphiSysStream.StreamReadStr8(objektStream);

                // An empty name is also what the zero bytes written by CreateStreamDataOtKomponent
                // produce, so reading stops at the first of them.
                if (string.IsNullOrEmpty(fldname)) //an empty field name ends the data
                    break;

                //read the type of datastream
                var fldtype = ValdafenDelphiSysStream.StreamReadByte(objektStream);

               
                switch ((Brconsts)fldtype)
                {
                    case Brconsts.BrTypeNull:
                        {

                            if(!string.IsNullOrEmpty(fldname))
                                result.Add(new DataItem() { PropName = fldname, PropType = fldtype, PropValue = null });

                            break;
                        }

                    case Brconsts.BrTypeByte:
                        {

                            var val = ValdafenDelphiSysStream.StreamReadByte(objektStream);
                            // A stored 255 is kept as -1, and CreateStreamDataOtKomponent writes
                            // -1 back as 255. Values from 0 to 254 are kept as they are.
                            if (val == 255)//blackbox conversion
                                result.Add(new DataItem() { PropName = fldname, PropType = fldtype, PropValue = -1 });
                            else
                                result.Add(new DataItem() { PropName = fldname, PropType = fldtype, PropValue = val });

                            break;
                        }

                    case Brconsts.BrTypeInteger16:
                        {

                            // Two bytes are read as a signed value in machine byte order.
                            var val = ValdafenDelphiSysStream.StreamReadInteger16(objektStream);
                            result.Add(new DataItem() { PropName = fldname, PropType = fldtype, PropValue = val });
                            break;
                        }

                    case Brconsts.BrTypeInteger:
                        {

                            var val = ValdafenDelphiSysStream.StreamReadInteger(objektStream);
                            result.Add(new DataItem() { PropName = fldname, PropType = fldtype, PropValue = val });
                            break;
                        }

                    case Brconsts.BrTypeDateTime:
                        {
                            // The 8 bytes come back reversed, so bytes[0..3] hold stream offsets 7
                            // to 4. Reversing them again puts the day number in stream offsets 4
                            // and 5, low byte first. This is where CreateStreamDataOtKomponent
                            // writes it. For example, 0xC8 at offset 4 and 0xAF at offset 5 give
                            // day 45000.
                            var bytes = ValdafenDelphiSysStream.StreamReadByte(objektStream, 8);
                            // Only 4 of the 8 bytes are reversed, and just the low 16 bits of the
                            // result are kept as the OLE day number. Any time of day is therefore
                            // lost.
                            var dayNumber = BitConverter.ToUInt16(ValdafenDelphiSysStream.ReverseBytes(new byte[4] { bytes[0], bytes[1], bytes[2], bytes[3] }), 0);
                            // A whole day number from 0 to 65535 converts to midnight of that OLE
                            // date.
                            var val = DateTime.FromOADate(dayNumber);
                            result.Add(new DataItem() { PropName = fldname, PropType = fldtype, PropValue = val });

                            break;
                        }

                    case Brconsts.BrTypeString8:
                        {
                            // Both String8 variants are read the same way, with a one-byte length
                            // and code page 1252.
                            var val = ValdafenDelphiSysStream.StreamReadStr8(objektStream);
                            result.Add(new DataItem() { PropName = fldname, PropType = fldtype, PropValue = val });
                            break;
                        }

                    case Brconsts.BrTypeString8A:
                        {
                            var val = ValdafenDelphiSysStream.StreamReadStr8(objektStream);
                            result.Add(new DataItem() { PropName = fldname, PropType = fldtype, PropValue = val });
                            break;
                        }

                    case Brconsts.BrTypeBooleanFalse:
                        {
                            result.Add(new DataItem() { PropName = fldname, PropType = fldtype, PropValue = false });
                            break;
                        }

                    case Brconsts.BrTypeBooleanTrue:
                        {
                            result.Add(new DataItem() { PropName = fldname, PropType = fldtype, PropValue = true });
                            break;
                        }

                    case Brconsts.BrTypeOaDate:
                        {
                            // With 10 reversed bytes, the same steps take the day number from
                            // stream offsets 6 and 7.
                            var bytes = ValdafenDelphiSysStream.StreamReadByte(objektStream, 10);
                            // Same day-number decoding as the DateTime case, but over a 10-byte
                            // field.
                            var dayNumber = BitConverter.ToUInt16(ValdafenDelphiSysStream.ReverseBytes(new byte[4] { bytes[0], bytes[1], bytes[2], bytes[3] }), 0);
                            var val = DateTime.FromOADate(dayNumber);
                            result.Add(new DataItem() { PropName = fldname, PropType = fldtype, PropValue = val });

                            break;
                        }

                    case Brconsts.BrTypeString8Encoding:
                        {
                            // The writer stores this type with a four-byte length. For values
                            // under 256 bytes, StreamReadStr8E reads the low byte as the length
                            // and skips the three zero bytes.
                            var val = ValdafenDelphiSysStream.StreamReadStr8E(objektStream);
                            result.Add(new DataItem() { PropName = fldname, PropType = fldtype, PropValue = val });
                            break;
                        }

                    // Both types use a four-byte length followed by UTF-8 text.
                    case Brconsts.BrTypeXml:
                    case Brconsts.BrTypeString32:
                        {
                            var val = ValdafenDelphiSysStream.StreamReadStr32(objektStream);
                            result.Add(new DataItem() { PropName = fldname, PropType = fldtype, PropValue = val });
                            break;
                        }
                }
            }

            return result;

        }

        /// <summary>
        /// Writes the list in the layout that ReadForrStreamClass reads: the signature, class name,
        /// name, and then name, type byte and value for each item. Reading ForrStatDataList here
        /// builds the list on first use. Types with no case below, such as null and the two
        /// booleans, get only their name and type byte, which matches the reader, as those cases
        /// read no value bytes.
        /// </summary>
        public MemoryStream CreateStreamDataOtKomponent()
        {
            var objektStream = new MemoryStream();
            objektStream.SetLength(0);

            // The signature has no length prefix, so it fills exactly the four bytes that
            // ReadForrStream checks.
            ValdafenDelphiSysStream.StreamWriteStrAsciiNoLength(objektStream, "TPF0");
            ValdafenDelphiSysStream.StreamWriteStrAscii(objektStream, ForrStatDataList.ClassName);
            ValdafenDelphiSysStream.StreamWriteStrAscii(objektStream, ForrStatDataList.Name);

            foreach (var fld in ForrStatDataList)
            {
                ValdafenDelphiSysStream.StreamWriteStrAscii(objektStream, fld.PropName);
                ValdafenDelphiSysStream.StreamWriteByte(objektStream, fld.PropType);

                switch ((Brconsts)fld.PropType)
                {
                    case Brconsts.BrTypeByte:
                        {

                            // Convert.ToInt16 accepts both a stored byte value and the -1 produced
                            // by the reader.
                            short val = Convert.ToInt16(fld.PropValue);
                            if (val == -1)//blackbox conversion
                                ValdafenDelphiSysStream.StreamWriteByte(objektStream, 255);
                            else
                                ValdafenDelphiSysStream.StreamWriteByte(objektStream, val);

                            break;
                        }

                    case Brconsts.BrTypeInteger16:
                        {
                            var val = Convert.ToInt16(fld.PropValue);
                            ValdafenDelphiSysStream.StreamWriteInteger16(objektStream, val);
                            break;
                        }

                    case Brconsts.BrTypeInteger:
                        {
                            Int32 val = Convert.ToInt32(fld.PropValue);
                            ValdafenDelphiSysStream.StreamWriteInteger(objektStream, val);
                            break;
                        }

                    case Brconsts.BrTypeDateTime:
                        {
                            var val = Convert.ToDateTime(fld.PropValue);
                            // The OLE date is rounded to whole days, and only its low 2 bytes are
                            // stored. The constant bytes 0x0E and 0x40 complete the field. Eight
                            // bytes are written, as read back for type 17.
                            var dayBytes = BitConverter.GetBytes(Convert.ToInt32(val.ToOADate()));

                            var bytes = new byte[10];
                            bytes[0] = 0;
                            bytes[1] = 0;
                            bytes[2] = 0;
                            bytes[3] = 0;
                            bytes[4] = dayBytes[0];
                            bytes[5] = dayBytes[1];
                            bytes[6] = 0x0E;
                            bytes[7] = 0x40;

                            for (int i = 0; i < 8; i++)
                            {
                                ValdafenDelphiSysStream.StreamWriteByte(objektStream, bytes[i]);
                            }
                            break;
                        }

                    // Ten bytes are written with the day number at offsets 6 and 7, as read
                    // back for type 5.
                    case Brconsts.BrTypeOaDate:
                        {
                            var val = Convert.ToDateTime(fld.PropValue);
                            var dayBytes = BitConverter.GetBytes(Convert.ToInt32(val.ToOADate()));

                            var bytes = new byte[10];
                            bytes[0] = 0;
                            bytes[1] = 0;
                            bytes[2] = 0;
                            bytes[3] = 0;
                            bytes[4] = 0;
                            bytes[5] = 0;
                            bytes[6] = dayBytes[0];
                            bytes[7] = dayBytes[1];
                            bytes[8] = 0x0E;
                            bytes[9] = 0x40;

                            for (int i = 0; i < 10; i++)
                            {
                                ValdafenDelphiSysStream.StreamWriteByte(objektStream, bytes[i]);
                            }

                            break;
                        }

                    case Brconsts.BrTypeString8:
                        {
                            // An empty string is written as a single zero length byte, which
                            // StreamReadStr8 reads back as "".
                            if(!string.IsNullOrEmpty(fld.PropValue.ToString()))
                                ValdafenDelphiSysStream.StreamWriteStrAscii(objektStream, fld.PropValue.ToString());
                            else
                                ValdafenDelphiSysStream.StreamWriteByte(objektStream, 0);
                            break;
                        }

                    case Brconsts.BrTypeString8A:
                        {
                            if (!string.IsNullOrEmpty(fld.PropValue.ToString()))
                                ValdafenDelphiSysStream.StreamWriteStrAscii(objektStream, fld.PropValue.ToString());
                            else
                                ValdafenDelphiSysStream.StreamWriteByte(objektStream, 0);
                            break;
                        }

                    // An empty type-18 value is a zero length byte, an empty type-20 value a zero
                    // 4-byte length, as read back for each type.
                    case Brconsts.BrTypeString8Encoding:
                    case Brconsts.BrTypeXml:
                        {
                            if (!string.IsNullOrEmpty(fld.PropValue.ToString()))
                                ValdafenDelphiSysStream.StreamWriteStrUTF8(objektStream, fld.PropValue.ToString());
                            else if (fld.PropType == (byte)Brconsts.BrTypeXml)
                                ValdafenDelphiSysStream.StreamWriteInteger32(objektStream, 0);
                            else
                                ValdafenDelphiSysStream.StreamWriteByte(objektStream, 0);
                            break;
                        }
                    // An empty type-12 value is written as a zero length.
                    case Brconsts.BrTypeString32:
                        {
                            if (!string.IsNullOrEmpty(fld.PropValue.ToString()))
                                ValdafenDelphiSysStream.StreamWriteStrAscii32(objektStream, fld.PropValue.ToString());
                            else
                                ValdafenDelphiSysStream.StreamWriteInteger32(objektStream, 0);
                            break;
                        }
                }

            }

            // The first zero byte reads back as an empty field name and ends ReadForrStreamClass.
            ValdafenDelphiSysStream.StreamWriteByte(objektStream, 0);
            ValdafenDelphiSysStream.StreamWriteByte(objektStream, 0);

            return objektStream;

        }

        /// <summary>
        /// Writes each item as "name=value" plus CRLF, with a null value giving "name=". The text
        /// goes out as single-byte code page 1252 with no length prefix. Splitting on CRLF, as the
        /// ForrStatDataList fallback does, yields the same lines again.
        /// </summary>
        public MemoryStream CreateStreamDataOtStrenge()
        {

            var objektStream = new MemoryStream();

            objektStream.SetLength(0);

            StringBuilder sb = new StringBuilder("");
            foreach (var fld in ForrStatDataList)
            {
                sb.Append(fld.PropName + "=" + fld.PropValue?.ToString() + "\r\n");
            }
            ValdafenDelphiSysStream.StreamWriteStrAsciiNoLength(objektStream, sb.ToString());

            return objektStream;
        }

        /// <summary>
        /// Any ObjektType other than the two handled here returns null.
        /// </summary>
        public MemoryStream CreateStreamData()
        {

            switch (ObjektType)
            {
                case ObjektTyper.OtKomponent:
                    return CreateStreamDataOtKomponent();
                case ObjektTyper.OtStrenge:
                    return CreateStreamDataOtStrenge();
                default:
                    return null;
            }


        }

        /// <summary>
        /// Defaults to the binary component layout.
        /// </summary>
        public ObjektTyper ObjektType { get; set; } = ObjektTyper.OtKomponent;

        /// <summary>
        /// Replaces the value of the first line in Data that starts with property and "=". The
        /// value ends at the first character at or below 0x20.
        /// </summary>
        public void ChangeValue(string property, string value)
        {

            // Putting "\n" in front of Data lets a property on the first line match as well, and
            // it keeps "\n" + name from matching partway through another name. The match index in
            // the prefixed string is also the index in Data where the property name starts.
            int propind =  ("\n" + Data).IndexOf("\n" + property + "=", StringComparison.Ordinal);

            if (propind == -1)
                throw new Exception("Unable to set property '" + property + "' as it wasn't present in the existing data");

            // endofproptag is the index of "=". The loop below starts on that "=", so endofpropval
            // ends on the last value character, or stays on "=" when the value is empty.
            int endofproptag = propind + property.Length;
            int startofpropval = endofproptag;
            int endofpropval = startofpropval;

            // Find endof value
            for (int i = startofpropval; i < Data.Length && Data[i] > 0x20; i++)
            {
                endofpropval = i;
            }

            // For example, Data "A=1\r\nB=22\r\n" with ChangeValue("B", "7"): "=" sits at 6, the
            // value ends at 8, two characters are removed after index 6, and the result is
            // "A=1\r\nB=7\r\n". With "B=a b", only "a" is replaced.
            Data = Data.Remove(endofproptag+1, endofpropval - startofpropval).Insert(endofproptag+1, value);

        }


    }

}

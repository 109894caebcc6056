/*
 * Builds a one-folder archive in memory, compresses it and loads it back, printing each property
 * with its type code. The folder's property list is filled first and then turned into the folder's
 * own stream by CreateStreamData. Only then is the folder wrapped in BrData and written out as
 * bytes. The loading step, LoadFromStream, is given the stream after CompressStream has run on it.
 */
using System;
using System.IO;
using KonvBririZaToolbox.BrReader;

namespace Examples
{
    public static class KonvBririZaToolboxExample
    {
        /// <summary>
        /// Builds an archive with one component folder (compressed, as stored archives may be),
        /// reads it back and prints the values. Arguments: [name] [amount].
        /// </summary>
        public static void Run(string[] args)
        {
            var name = args.Length > 0 ? args[0] : "Hansen";
            // Convert.ToInt32 throws a FormatException when the second argument is not a whole
            // number, so no archive is built.
            var amount = args.Length > 1 ? Convert.ToInt32(args[1]) : 12500;

            var list = new DataList { ClassName = "TLejerL", Name = "LejerL" };
            list.Add(new DataItem { PropName = "IndflytJur1Navn1", PropType = (byte)Brconsts.BrTypeString8Encoding, PropValue = name });
            list.Add(new DataItem { PropName = "Depositum", PropType = (byte)Brconsts.BrTypeInteger, PropValue = amount });
            list.Add(new DataItem { PropName = "BogforFraflytterDato", PropType = (byte)Brconsts.BrTypeDateTime, PropValue = DateTime.Today });
            list.Add(new DataItem { PropName = "BogforFraflytter", PropType = (byte)Brconsts.BrTypeBooleanTrue, PropValue = true });
            var mappe = new TuObjektMappe { Id = "LejerL", Caption = "Lejer", ObjektType = ObjektTyper.OtKomponent, ForrStatDataList = list };
            // The stream is built from the list filled above, so every item must be added before
            // this call.
            mappe.ObjektStream = mappe.CreateStreamData();

            var stream = new MemoryStream(new BrData { mappe }.ToBytes());
            ValdafenDelphiSysStream.CompressStream(stream, TuCompressionLevel.ClDefault);
            Console.WriteLine($"archive: {stream.Length} bytes, compressed={ValdafenDelphiSysStream.StreamIsCompressed(stream)}");

            var data = new ForrstatData();
            data.LoadFromStream(stream);
            foreach (var m in data)
            {
                Console.WriteLine($"{m.Id} ({m.Caption}): {m.ForrStatDataList.ClassName}");
                foreach (var item in m.ForrStatDataList)
                    Console.WriteLine($"  {item.PropName} [{(Brconsts)item.PropType}] = {item.PropValue}");
            }
        }
    }
}

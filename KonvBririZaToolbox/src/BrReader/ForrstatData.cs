/*
 * LoadFromStream copies the source into memory, decompresses it if it starts with a zlib header,
 * and checks the leading signature against the two accepted values. It then reads objects until
 * the end of the data, turning each into a TuObjektMappe that holds both its raw bytes and their
 * text. Existing entries are cleared first, so loading again replaces the archive's content rather
 * than adding to it.
 */
using System;
using System.IO;
using System.Text;

namespace KonvBririZaToolbox.BrReader
{
    /// <summary>
    /// An archive read from its stored bytes, in the layout BrData.ToBytes writes: the signature,
    /// then per object its type, id, caption, a length and the data bytes. A zlib-compressed
    /// archive is decompressed first.
    /// </summary>
    public class ForrstatData : BrData
    {
        public void LoadFromStream(Stream aStream)
        {
            Clear();
            var stream = new MemoryStream();
            // Working on an in-memory copy means the source need not be seekable, and lets
            // decompression replace the content in place.
            aStream.CopyTo(stream);
            if (ValdafenDelphiSysStream.StreamIsCompressed(stream))
                ValdafenDelphiSysStream.DeCompressStream(stream);
            stream.Position = 0;

            // Fewer than four bytes cannot hold the integer signature.
            if (stream.Length < 4)
                throw new Exception(ValdafenDelphiSysArkiv.Constants.SIkkeEnArkivStream);
            var signature = ValdafenDelphiSysStream.StreamReadInteger(stream);
            if (signature != ValdafenDelphiSysArkiv.ArkivSignature1 && signature != ValdafenDelphiSysArkiv.ArkivSignature2)
                throw new Exception(ValdafenDelphiSysArkiv.Constants.SIkkeEnArkivStream);

            while (stream.Position < stream.Length)
            {
                var mappe = new TuObjektMappe
                {
                    ObjektType = (ObjektTyper)ValdafenDelphiSysStream.StreamReadInteger(stream),
                    Id = ValdafenDelphiSysStream.StreamReadStr(stream),
                    Caption = ValdafenDelphiSysStream.StreamReadStr(stream)
                };
                var length = ValdafenDelphiSysStream.StreamReadInteger(stream);
                var left = stream.Length - stream.Position;
                // The declared length is checked against the bytes left before anything is read;
                // for example, a length of 100 with 40 bytes left throws with both numbers in the
                // message instead of reading short.
                if (length < 0 || length > left)
                    throw new Exception(string.Format(ValdafenDelphiSysArkiv.Constants.SSkulleLaeseMenArkivStreamSizeErK, length, left));

                var bytes = DelphiStreamUtil.ReadFully(stream, length);
                mappe.ObjektStream = new MemoryStream(bytes);
                // The text form decodes the bytes as code page 1252 and removes NUL characters, so
                // Data can be shorter than the byte count.
                mappe.Data = Encoding.GetEncoding(1252).GetString(bytes).Replace("\0", "");
                Add(mappe);
            }
        }
    }
}

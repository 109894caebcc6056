using System;
using System.IO;
using System.IO.Compression;

namespace KonvBririZaToolbox.BrReader
{
    /// <summary>
    /// zlib streams as Delphi's ZLib unit writes them: a 2-byte header, deflate data and an
    /// Adler-32 checksum. Compress and decompress replace the stream's content in place.
    /// </summary>
    public class ValdafenDelphiSysZlib
    {
        /// <summary>
        /// True when the stream starts with a zlib header (deflate, no preset dictionary). The
        /// position is left unchanged.
        /// </summary>
        public static bool StreamIsCompressed(Stream aStream)
        {
            if (aStream.Length < 2)
                return false;
            var position = aStream.Position;
            aStream.Position = 0;
            var cmf = aStream.ReadByte();
            var flg = aStream.ReadByte();
            aStream.Position = position;
            return (cmf & 0x0F) == 8 && (cmf >> 4) <= 7 && (flg & 0x20) == 0 && ((cmf << 8) + flg) % 31 == 0;
        }

        public static void CompressStream(Stream aStream, TuCompressionLevel aLevel)
        {
            aStream.Position = 0;
            var data = new MemoryStream();
            aStream.CopyTo(data);
            var bytes = data.ToArray();

            var level = aLevel == TuCompressionLevel.ClNone ? CompressionLevel.NoCompression
                : aLevel == TuCompressionLevel.ClFastest ? CompressionLevel.Fastest
                : CompressionLevel.Optimal;
            // The header's level bits as zlib writes them for each level.
            byte flg = aLevel == TuCompressionLevel.ClNone || aLevel == TuCompressionLevel.ClFastest ? (byte)0x01
                : aLevel == TuCompressionLevel.ClDefault ? (byte)0x9C : (byte)0xDA;

            var result = new MemoryStream();
            result.WriteByte(0x78);
            result.WriteByte(flg);
            using (var deflate = new DeflateStream(result, level, true))
            {
                deflate.Write(bytes, 0, bytes.Length);
            }
            var adler = Adler32(bytes);
            result.WriteByte((byte)(adler >> 24));
            result.WriteByte((byte)(adler >> 16));
            result.WriteByte((byte)(adler >> 8));
            result.WriteByte((byte)adler);

            Replace(aStream, result.ToArray());
        }

        public static void DeCompressStream(Stream aStream)
        {
            if (!StreamIsCompressed(aStream))
                throw new InvalidDataException("Stream is not zlib compressed");

            aStream.Position = 2;
            var result = new MemoryStream();
            using (var deflate = new DeflateStream(aStream, CompressionMode.Decompress, true))
            {
                deflate.CopyTo(result);
            }
            var bytes = result.ToArray();

            // The stream has been read past the deflate data only in blocks, so the checksum is
            // taken from the last four bytes.
            var trailer = new byte[4];
            aStream.Position = aStream.Length - 4;
            aStream.Read(trailer, 0, 4);
            var expected = ((uint)trailer[0] << 24) | ((uint)trailer[1] << 16) | ((uint)trailer[2] << 8) | trailer[3];
            if (expected != Adler32(bytes))
                throw new InvalidDataException("zlib checksum error");

            Replace(aStream, bytes);
        }

        private static void Replace(Stream aStream, byte[] bytes)
        {
            aStream.SetLength(0);
            aStream.Write(bytes, 0, bytes.Length);
            aStream.Position = 0;
        }

        private static uint Adler32(byte[] bytes)
        {
            uint a = 1, b = 0;
            foreach (var t in bytes)
            {
                a = (a + t) % 65521;
                b = (b + a) % 65521;
            }
            return (b << 16) | a;
        }
    }
}

/*
 * Static helpers that read and write the byte layout used by TuObjektMappe: one-, two- and
 * four-byte integers in machine byte order, strings with a one-, two- or four-byte length prefix,
 * and CR/LF-terminated lines. Each reader makes one Stream.Read call and does not look at its
 * count, so reading past the end leaves the rest of the buffer as zeros. The string writers put
 * exactly one byte per encoded unit. The compression methods pass straight through to
 * ValdafenDelphiSysZlib.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace KonvBririZaToolbox.BrReader
{
    public class ValdafenDelphiSysStream
    {
        /// <summary>
        /// Returns a new array, for example [1,2,3] gives [3,2,1], and leaves input unchanged. An
        /// empty input gives an empty array.
        /// </summary>
        public static byte[] ReverseBytes(byte[] input)
        {
            var reversed = new byte[input.Length];
            var j = input.Length - 1;

            for (var i = 0; i <= j; i++)
                reversed[j - i] = input[i];

            return reversed;

        }

        

        /// <summary>
        /// The bytes come back in reverse stream order. A stream holding "TPF0" yields "0FPT", so
        /// callers that need stream order must reverse again.
        /// </summary>
        public static byte[] StreamReadByte(Stream aStream, int count)
        {

            var bytes = new byte[count];

            aStream.Read(bytes, 0, count);

            return ReverseBytes(bytes);

        }

        /// <summary>
        /// Reads one byte as an unsigned value from 0 to 255 by clearing the high byte. 0xFF gives
        /// 255, so one-byte lengths can reach 255.
        /// </summary>
        public static short StreamReadInteger8(Stream aStream)
        {

            var bytes = new byte[2];


            aStream.Read(bytes, 0, 1);
            bytes[1] = 0;
            return BitConverter.ToInt16(bytes, 0);
        }

        /// <summary>
        /// Marshal.SizeOf(short) is 2, so two bytes are read and returned as a signed value.
        /// </summary>
        public static short StreamReadInteger16(Stream aStream)
        {

            short data = 0;
            var value = new byte[Marshal.SizeOf(data)];

            aStream.Read(value, 0, Marshal.SizeOf(data));

            return BitConverter.ToInt16(value, 0);
        }



        public static int StreamReadInteger32(Stream aStream)
        {
            int data = 0;
            var value = new byte[Marshal.SizeOf(data)];

            aStream.Read(value, 0, Marshal.SizeOf(data));

            return BitConverter.ToInt32(value, 0);
        }

        /// <summary>
        /// A negative length makes Array.Resize throw, and a zero length gives "".
        /// </summary>
        public static string StreamReadStr16(Stream aStream)
        {

            byte[] bytes = null;

            Int16 length = StreamReadInteger16(aStream);

            Array.Resize(ref bytes, length);
            aStream.Read(bytes, 0, (length));

            return Encoding.GetEncoding(1252).GetString(bytes);

        }

        /// <summary>
        /// At the end of the stream the buffer stays zero, so 0 is returned.
        /// </summary>
        public static byte StreamReadByte(Stream aStream)
        {
            byte data = 0;
            var value = new byte[Marshal.SizeOf(data)];

            aStream.Read(value, 0, Marshal.SizeOf(data));

            return value[0];
        }

        /// <summary>
        /// Does the same as StreamReadStr8 and is used for the class name.
        /// </summary>
        public static string StreamReadByteStr(Stream aStream)
        {
            byte[] bytes=null;

            Int16 length = StreamReadByte(aStream);

            if (length <= 0)
                return "";

            Array.Resize(ref bytes, length);

            aStream.Read(bytes, 0, (length));

            return Encoding.GetEncoding(1252).GetString(bytes);

        }

        public static string StreamReadStr8(Stream aStream)
        {

            byte[] bytes=null;

            Int16 length = StreamReadInteger8(aStream);

            if(length <= 0)
                return "";
            

            Array.Resize(ref bytes, length);

            aStream.Read(bytes, 0, (length));

            return Encoding.GetEncoding(1252).GetString(bytes);



        }
        /// <summary>
        /// The length byte is followed by three bytes that are skipped. A four-byte little-endian
        /// length under 256, as StreamWriteStrUTF8 writes it, therefore reads back correctly. A
        /// zero length returns before the skip.
        /// </summary>
        public static string StreamReadStr8E(Stream aStream)
        {

            byte[] bytes = null;

            Int16 length = StreamReadInteger8(aStream);

            if (length <= 0)
                return "";


            Array.Resize(ref bytes, 3);

            aStream.Read(bytes, 0, 3);

            Array.Resize(ref bytes, length);
            aStream.Read(bytes, 0, (length));

            return Encoding.UTF8.GetString(bytes);



        }

        /// <summary>
        /// Reads a four-byte length and then UTF-8 text. A length of zero or less gives "".
        /// </summary>
        public static string StreamReadStr32(Stream aStream)
        {

            byte[] bytes = null;

            int length = StreamReadInteger32(aStream);

            if (length <= 0)
                return "";


            Array.Resize(ref bytes, length);

            aStream.Read(bytes, 0, length);

            return Encoding.UTF8.GetString(bytes);



        }


        public static bool StreamIsCompressed(Stream aStream)
        {

            return ValdafenDelphiSysZlib.StreamIsCompressed(aStream);

        }

        public static void CompressStream(Stream aStream, TuCompressionLevel aLevel)
        {

            ValdafenDelphiSysZlib.CompressStream(aStream, aLevel);
        }

        public static void DeCompressStream(Stream aStream)
        {

            ValdafenDelphiSysZlib.DeCompressStream(aStream);


        }

        /// <summary>
        /// Does the same as StreamReadInteger32.
        /// </summary>
        public static int StreamReadInteger(Stream aStream)
        {

            Int32 data = 0;
            var value = new byte[Marshal.SizeOf(data)];

            aStream.Read(value, 0, Marshal.SizeOf(data));

            return BitConverter.ToInt32(value, 0);
        }



        /// <summary>
        /// When aRemoveCrLf is true, the method reads up to a CRLF pair and turns each lone CR or
        /// LF into a space. "a\nb\r\nc" returns "a b" and leaves the stream at "c". When it is
        /// false, the method stops at the first CR, consumes a following LF, keeps bare LF bytes in
        /// the text, and steps back when the CR is not followed by LF, so "ab\rcd" returns "ab"
        /// with the stream at "c". Bytes map directly to the chars with the same code. The end of
        /// the stream also ends the line.
        /// </summary>
        public static string StreamReadLine(Stream aStream, bool aRemoveCrLf)
        {

            var nextChar = new byte[1];
            var tempChar = new byte[1];
            int numBytes;
            var resultString = string.Empty;

            if (aRemoveCrLf)
            {
                byte prevChar = 0;
                do
                {


                    numBytes = aStream.Read(nextChar, 0, 1);

                    if (numBytes == 1)
                    {
                        if (prevChar == 13 && nextChar[0] == 10)
                        {
                            numBytes = 0; //Stop when encountering our line terminator
                            // The CR was already added as a space, and this removes it so the line
                            // has no trailing space.
                            resultString = resultString.Remove(resultString.Length - 1); //and drop the space the CR added
                        }
                        else
                        {
                            prevChar = nextChar[0];
                            resultString += (prevChar == 13) || (nextChar[0] == 10)
                                ? " "
                                : Convert.ToString((char)nextChar[0]);
                        }
                    }
                } while (numBytes >= 1);
            }
            else
            {
                do
                {
                    numBytes = aStream.Read(nextChar, 0, 1);

                    if (numBytes == 1)
                    {
                        if (nextChar[0] == 13)
                        {
                            var byteResult = aStream.Read(tempChar, 0, 1);
                            if (byteResult == 1)
                            {
                                if (tempChar[0] != 10)
                                {
                                    // A byte that is not LF belongs to the next line, so the
                                    // stream must support seeking.
                                    aStream.Position = aStream.Position - 1;
                                }
                            }
                        }
                        else
                        {
                            resultString += Convert.ToString((char)nextChar[0]);
                        }
                    }
                } while (numBytes >= 1 && nextChar[0] != 13);
            }

            return resultString;
        }

        public static string StreamReadLine(Stream aStream)
        {
            return StreamReadLine(aStream, false);
        }

        /// <summary>
        /// Reads a four-byte length and decodes with Encoding.Default, whose code page depends on
        /// the platform. It drops the last two characters, which is the CRLF that StreamWriteStr
        /// appends.
        /// </summary>
        public static string StreamReadStr(Stream aStream)
        {
            byte[] bytes = null;

            Int32 length = StreamReadInteger(aStream);

            Array.Resize(ref bytes, length);



            aStream.Read(bytes, 0, length);

            //remove the 2 last chars as they contain the cr lf



            var result = Encoding.Default.GetString(bytes);

            if (result.Length >= 2)
                result = result.Substring(0, result.Length-2);

            return result;

        }
        /// <summary>
        /// Reads Length bytes starting from the current position. The caller must set Position to 0
        /// to get the whole content, or the rest of the buffer stays zero.
        /// </summary>
        public static string StreamReadFullStr(Stream aStream)
        {


            Int32 length = Convert.ToInt32(aStream.Length);

            var bytes = new byte[length];

            aStream.Read(bytes, 0, length);

            var result = Encoding.Default.GetString(bytes);

            return result;

        }

        /// <summary>
        /// BitConverter uses machine byte order, and Marshal.SizeOf gives 4 bytes here, 2 for short
        /// and 4 for int.
        /// </summary>
        public static void StreamWriteInteger(Stream aStream, int aInteger)
        {

            var value = BitConverter.GetBytes(aInteger);
            aStream.Write(value, 0, Marshal.SizeOf(aInteger));

        }

        public static void StreamWriteInteger16(Stream aStream, short aInteger)
        {

            var value = BitConverter.GetBytes(aInteger);
            aStream.Write(value, 0, Marshal.SizeOf(aInteger));

        }

        public static void StreamWriteInteger32(Stream aStream, int aInteger)
        {

            var value = BitConverter.GetBytes(aInteger);
            aStream.Write(value, 0, Marshal.SizeOf(aInteger));

        }

        /// <summary>
        /// Only integerBytes[0] is written, which is the low byte on a little-endian machine. 300
        /// is written as 44 and -1 as 0xFF.
        /// </summary>
        public static void StreamWriteByte(Stream aStream, Int16 aInteger)
        {

            var integerBytes = BitConverter.GetBytes(aInteger);
            var value = new byte[1];
            value[0] = integerBytes[0];

            aStream.Write(value, 0, 1);

        }

        /// <summary>
        /// Writes the UTF-8 byte count as a four-byte length, then those bytes. For example, "æ"
        /// has length 2. Each GetBytes call overwrites the zero that the previous one left at i+1,
        /// so the first aLength slots end up holding the encoded bytes in order.
        /// </summary>
        public static void StreamWriteStrUTF8(Stream aStream, string aStr)
        {
            int i;

            var bytes = Encoding.UTF8.GetBytes(aStr);
            
            var aLength = bytes.Length;

            ValdafenDelphiSysStream.StreamWriteInteger(aStream, aLength);

            var packedbytes = new byte[aLength * 2];

            for (i = 0; i < aLength; i++)
            {
                var charBytes = BitConverter.GetBytes(bytes[i]);
                //pad with 0 to 16 bit

                for (var j = 0; j < 2; j++)
                {
                    packedbytes[i + j] = charBytes[j];
                }
            }

            aStream.Write(packedbytes, 0, aLength);
        }


        /// <summary>
        /// Appends CRLF and writes the character count, CRLF included, as a four-byte length. Then
        /// it writes the low byte of each UTF-16 char, so "ab" gives length 4 and the bytes 'a',
        /// 'b', 0x0D, 0x0A.
        /// </summary>
        public static void StreamWriteStr(Stream aStream, string aStr)
        {
            int i;

            aStr = aStr + "\r\n";

            var aLength = aStr.Length;

            ValdafenDelphiSysStream.StreamWriteInteger(aStream, aLength);

            var chars = aStr.ToCharArray();
            var packedbytes = new byte[aLength * 2];

            for (i = 0; i < aLength; i++)
            {
                var charBytes = BitConverter.GetBytes(chars[i]);
                //pad with 0 to 16 bit

                for (var j = 0; j < 2; j++)
                {
                    packedbytes[i + j] = charBytes[j];
                }
            }

            aStream.Write(packedbytes, 0, aLength);



        }

        /// <summary>
        /// Code page 1252 encodes one byte per char, with unmappable chars becoming "?", so aLength
        /// matches the byte count. The overlapping writes leave exactly those bytes, with no
        /// prefix.
        /// </summary>
        public static void StreamWriteStrAsciiNoLength(Stream aStream, string aStr)
        {
            int i;

            var aLength = aStr.Length;

            var bytes = Encoding.GetEncoding(1252).GetBytes(aStr);

            var packedbytes = new byte[aLength * 2];

            for (i = 0; i < aLength; i++)
            {
                var charBytes = BitConverter.GetBytes(bytes[i]);
                //pad with 0 to 16 bit

                for (var j = 0; j < 2; j++)
                {
                    packedbytes[i + j] = charBytes[j];
                }
            }

            aStream.Write(packedbytes, 0, aLength);



        }


        /// <summary>
        /// Writes a one-byte length and then the code page 1252 bytes, as StreamReadStr8 reads them.
        /// Strings longer than 255 characters get a truncated length, and characters outside code
        /// page 1252 become "?".
        /// </summary>
        public static void StreamWriteStrAscii(Stream aStream, string aStr)
        {
            int i;

            var aLength = Convert.ToInt16(aStr.Length);

            // Only the low byte of the length is written. A 300-character string gets the length
            // byte 44 but still writes all 300 bytes, and lengths over 32767 make Convert.ToInt16
            // throw.
            ValdafenDelphiSysStream.StreamWriteByte(aStream, aLength);


            var bytes = Encoding.GetEncoding(1252).GetBytes(aStr);

            var packedbytes = new byte[aLength * 2];

            for (i = 0; i < aLength; i++)
            {
                var charBytes = BitConverter.GetBytes(bytes[i]);
                //pad with 0 to 16 bit

                for (var j = 0; j < 2; j++)
                {
                    packedbytes[i + j] = charBytes[j];
                }
            }

            aStream.Write(packedbytes, 0, aLength);



        }
        /// <summary>
        /// Writes a four-byte length, then ASCII bytes. Chars outside ASCII become "?", which
        /// StreamReadStr32 reads back unchanged, as UTF-8 and ASCII agree on that range.
        /// </summary>
        public static void StreamWriteStrAscii32(Stream aStream, string aStr)
        {
            int i;

            var aLength = Convert.ToInt32(aStr.Length);

            ValdafenDelphiSysStream.StreamWriteInteger32(aStream, aLength);


            var bytes = Encoding.ASCII.GetBytes(aStr);

            var packedbytes = new byte[aLength * 2];

            for (i = 0; i < aLength; i++)
            {
                var charBytes = BitConverter.GetBytes(bytes[i]);
                //pad with 0 to 16 bit

                for (var j = 0; j < 2; j++)
                {
                    packedbytes[i + j] = charBytes[j];
                }
            }

            aStream.Write(packedbytes, 0, aLength);



        }






        // Writes a string of characters to the stream
        public static void StreamWriteString(Stream aStream, string aStr)
        {
            // Convert.ToByte throws OverflowException for any char above 255, and the lower chars
            // are written as their own code points.
            aStream.Write(aStr.Select(Convert.ToByte).ToArray(), 0, aStr.Length);
        }



    }
}

using System.IO;

namespace KonvBririZaToolbox.BrReader
{
    public static class DelphiStreamUtil
    {
        /// <summary>
        /// Reads length bytes from the current position, fewer only when the stream ends first.
        /// </summary>
        public static byte[] ReadFully(Stream stream, long length)
        {
            var buffer = new byte[length];
            var read = 0;
            while (read < length)
            {
                var n = stream.Read(buffer, read, (int)(length - read));
                if (n <= 0)
                {
                    System.Array.Resize(ref buffer, read);
                    break;
                }
                read += n;
            }
            return buffer;
        }
    }
}

using System.Collections.Generic;
using System.Linq;

namespace PritaRen.Ftp
{
    /// <summary>
    /// The entries of a remote directory; no listing gives no entries.
    /// </summary>
    public class RemoteDirectoryInfo
    {
        public RemoteDirectoryInfo(IEnumerable<FtpItem> items)
        {
            Items = items?.ToList() ?? new List<FtpItem>();
        }

        public List<FtpItem> Items { get; }
    }
}

using System;

namespace PritaRen.Ftp
{
    /// <summary>
    /// One entry of a remote directory listing.
    /// </summary>
    public class FtpItem
    {
        public FtpItem(string itemName)
        {
            ItemName = itemName;
        }

        public string ItemName { get; set; }

        public DateTime Date { get; set; }

        public int FileSize { get; set; }

        public FileType ItemType { get; set; }
    }
}

/*
 * The kind of an entry in a remote listing, kept as FtpItem.ItemType.
 */
namespace PritaRen.Ftp
{
    public enum FileType
    {
        File,
        Directory,
        CurrentDirectory,
        UpstreamDirectory
    }
}

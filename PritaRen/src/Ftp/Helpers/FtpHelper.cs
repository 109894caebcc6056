/*
 * Maps a FluentFTP listing entry onto the shared FtpItem shape that FTP and SFTP listings both
 * use.
 */
using System;
using FluentFTP;

namespace PritaRen.Ftp.Helpers
{
    public static class FtpHelper
    {
        public static FtpItem ToFtpItem(this FtpListItem ftpListItem)
        {
            // Links are mapped to Directory, so callers recurse into them. Any other entry type
            // throws ArgumentOutOfRangeException, and Convert.ToInt32 throws OverflowException for
            // sizes above int.MaxValue.
            return new FtpItem("")
            {
                ItemName = ftpListItem.Name,
                Date = ftpListItem.Modified,
                FileSize = Convert.ToInt32(ftpListItem.Size),
                ItemType = ftpListItem.Type switch
                {
                    FtpFileSystemObjectType.File => FileType.File,
                    FtpFileSystemObjectType.Directory => FileType.Directory,
                    FtpFileSystemObjectType.Link => FileType.Directory,
                    _ => throw new ArgumentOutOfRangeException()
                }
            };
        }
    }
}

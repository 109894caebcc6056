/*
 * Adapts SSH.NET types to the program's model. Connection details become a password-authenticated
 * ConnectionInfo, SFTP entries become FtpItem, and CreateAllDirectories builds a remote path one
 * folder at a time.
 */
using System;
using Renci.SshNet;
using Renci.SshNet.Sftp;

namespace PritaRen.Ftp.Helpers
{
    public static class SshHelper
    {
        public static ConnectionInfo ToConnectionInfo(this ConnectionDetails connectionDetails)
        {
            // Missing credentials fall back to an empty user name and password, so the constructor
            // always receives strings and never null.
            return new ConnectionInfo(connectionDetails.Host, connectionDetails.Port,
                connectionDetails.Credentials?.UserName ?? string.Empty,
                new PasswordAuthenticationMethod(connectionDetails.Credentials?.UserName ?? string.Empty,
                    connectionDetails.Credentials?.Password ?? string.Empty));
        }

        public static FtpItem ToFtpItem(this ISftpFile sftpFile)
        {
            // Date takes the last access time, and directories named "." and ".." get their own
            // FileType values. A size above int.MaxValue makes Convert.ToInt32 throw
            // OverflowException.
            return new FtpItem("")
            {
                ItemName = sftpFile.Name,
                Date = sftpFile.LastAccessTime,
                FileSize = Convert.ToInt32(sftpFile.Attributes.Size),
                ItemType = sftpFile.Attributes.IsDirectory
                    ? sftpFile.Name switch
                    {
                        "." => FileType.CurrentDirectory,
                        ".." => FileType.UpstreamDirectory,
                        _ => FileType.Directory
                    }
                    : FileType.File
            };
        }

        internal static void CreateAllDirectories(this SftpClient client, string path)
        {
            // Example: "\\srv\\data" becomes "/srv/data". The client moves to "/", the empty first
            // segment is skipped, then "srv" and "data" are each created if absent and entered.
            path = path.Replace("\\", "/");
            // An absolute path is walked from the root, a relative one from the current directory.
            if (path.StartsWith("/"))
                client.ChangeDirectory("/");
            foreach (var dir in path.Split('/'))
            {
                // Empty segments from a leading, doubled or trailing slash are skipped.
                if (string.IsNullOrWhiteSpace(dir))
                    continue;
                if (!client.Exists(dir))
                    client.CreateDirectory(dir);

                client.ChangeDirectory(dir);
            }

            // The working directory always ends at the root, whatever it was before the call.
            client.ChangeDirectory("/");
        }
    }
}

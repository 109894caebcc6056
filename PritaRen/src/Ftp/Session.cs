/*
 * Runs remote file operations over SFTP (SSH.NET) or FTP (FluentFTP), chosen on each call by the
 * protocol in the stored connection details. Every public method builds, connects and disposes its
 * own client. Methods that call one another, such as GetFiles into ListDirectory or UploadFile
 * into CreateDirectory, each open their own connection. Downloads and deletions filter listings
 * with a regex built from a wildcard pattern and recurse into matching subdirectories.
 * GetLocalItemPath drops any entry whose name would resolve outside the local folder. The async
 * methods mirror the sync ones, though several branches still call synchronous client methods.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using FluentFTP;
using PritaRen.Ftp.Helpers;
using Renci.SshNet;
using Renci.SshNet.Async;

namespace PritaRen.Ftp
{
    public class Session
    {
        /// <summary>
        /// Read on every call to pick the protocol and build a fresh client; the session keeps no
        /// open connection between calls.
        /// </summary>
        private readonly ConnectionDetails _connectionDetails;

        public Session(ConnectionDetails connectionDetails)
        {
            _connectionDetails = connectionDetails;
        }

        public void SynchronizeDirectories(string remotePath, string localPath, bool move, string searchPattern = "")
        {
            // Any protocol other than Sftp takes the FluentFTP branch, whose SslProtocols value
            // comes from casting the Protocol enum.
            if (_connectionDetails.Protocol == Protocol.Sftp)
                using (var sftpClient = new SftpClient(_connectionDetails.ToConnectionInfo()))
                {
                    sftpClient.Connect();
                    // SftpClient.SynchronizeDirectories copies a local folder up to the server, so
                    // the remote files are fetched with GetFiles, as in the FTP branch.
                    GetFiles(remotePath, localPath, searchPattern);
                    // Removal runs only after GetFiles returns, so if a download throws, the
                    // exception leaves the method before anything is deleted.
                    if (move)
                        RemoveFiles(remotePath, searchPattern);
                }
            else
                using (var ftpClient = new FtpClient(_connectionDetails.Host, _connectionDetails.Port,
                    _connectionDetails.Credentials)
                {
                    SslProtocols = (System.Security.Authentication.SslProtocols) _connectionDetails.Protocol
                })
                {
                    ftpClient.Connect();
                    // Same order as the SFTP branch: download everything that matches, then delete
                    // by the same pattern when moving.
                    GetFiles(remotePath, localPath, searchPattern);
                    if (move)
                        RemoveFiles(remotePath, searchPattern);
                }
        }

        /// <summary>
        /// Returns the entries of one remote directory as FtpItems. SFTP listings keep "." and
        /// "..", marked CurrentDirectory and UpstreamDirectory, while FTP entries go through
        /// FtpHelper.ToFtpItem.
        /// </summary>
        public RemoteDirectoryInfo ListDirectory(string path)
        {
            // Both branches assign directoryInfo before it is returned, so the nullable declaration
            // never yields null here.
            RemoteDirectoryInfo? directoryInfo;
            if (_connectionDetails.Protocol == Protocol.Sftp)
                using (var sftpClient = new SftpClient(_connectionDetails.ToConnectionInfo()))
                {
                    sftpClient.Connect();
                    directoryInfo = new RemoteDirectoryInfo(sftpClient.ListDirectory(path).Select(file => file.ToFtpItem()));
                }
            else
                using (var ftpClient = new FtpClient(_connectionDetails.Host, _connectionDetails.Port,
                    _connectionDetails.Credentials)
                {
                    SslProtocols = (System.Security.Authentication.SslProtocols) _connectionDetails.Protocol
                })
                {
                    ftpClient.Connect();
                    // When GetListing returns null, the null-conditional passes null on to
                    // RemoteDirectoryInfo.
                    directoryInfo = new RemoteDirectoryInfo(ftpClient.GetListing(path)?.Select(item => item.ToFtpItem()));
                }

            return directoryInfo;
        }

        /// <summary>
        /// Creates the whole path with its parents. SFTP walks it segment by segment through
        /// CreateAllDirectories, and FTP passes true so missing parents are forced into existence.
        /// </summary>
        public void CreateDirectory(string path)
        {
            if (_connectionDetails.Protocol == Protocol.Sftp)
                using (var sftpClient = new SftpClient(_connectionDetails.ToConnectionInfo()))
                {
                    sftpClient.Connect();
                    sftpClient.CreateAllDirectories(path);
                }
            else
                using (var ftpClient = new FtpClient(_connectionDetails.Host, _connectionDetails.Port,
                    _connectionDetails.Credentials)
                {
                    SslProtocols = (System.Security.Authentication.SslProtocols) _connectionDetails.Protocol
                })
                {
                    ftpClient.Connect();
                    ftpClient.CreateDirectory(path, true);
                }
        }

        public void UploadFile(string remotePath, string localPath)
        {
            // GetDirectoryName returns null for a root path such as "/", and then nothing is
            // uploaded.
            var directoryPath = Path.GetDirectoryName(remotePath);
            if (directoryPath == null)
                return;
            // The folder is created on its own connection before the upload connects. On Windows
            // GetDirectoryName yields backslashes, so "/out/a.txt" gives "\\out", and
            // CreateAllDirectories turns that back into "/out".
            CreateDirectory(directoryPath);

            if (_connectionDetails.Protocol == Protocol.Sftp)
                using (var sftpClient = new SftpClient(_connectionDetails.ToConnectionInfo()))
                {
                    sftpClient.Connect();
                    using (var fileStream = File.OpenRead(localPath))
                    {
                        sftpClient.UploadFile(fileStream, remotePath);
                    }
                }
            else
                using (var ftpClient = new FtpClient(_connectionDetails.Host, _connectionDetails.Port,
                    _connectionDetails.Credentials)
                {
                    SslProtocols = (System.Security.Authentication.SslProtocols) _connectionDetails.Protocol
                })
                {
                    ftpClient.Connect();
                    // An existing remote file at remotePath is overwritten.
                    ftpClient.UploadFile(localPath, remotePath, FtpRemoteExists.Overwrite);
                }
        }

        /// <summary>
        /// Returns localPath joined with itemName only when the resolved result lies strictly
        /// inside localPath. Otherwise it returns null and callers skip the entry. An empty
        /// localPath is checked against the current directory.
        /// </summary>
        private static string? GetLocalItemPath(string localPath, string itemName)
        {
            var basePath = Path.GetFullPath(string.IsNullOrEmpty(localPath) ? "." : localPath);
            // The trailing separator stops a sibling that shares a prefix, such as "/data2" beside
            // "/data", from passing the StartsWith test.
            var baseWithSeparator = basePath.EndsWith(Path.DirectorySeparatorChar.ToString())
                ? basePath
                : basePath + Path.DirectorySeparatorChar;
            // Example with base "/home/u/out": "../x" resolves to "/home/u/x" and fails. A rooted
            // "/etc/x" replaces the base in Path.Combine and fails. "." resolves to the base
            // itself, which lacks the trailing separator, so it fails too.
            var fullPath = Path.GetFullPath(Path.Combine(basePath, itemName));
            if (!fullPath.StartsWith(baseWithSeparator, StringComparison.Ordinal))
                return null;

            // The result keeps the caller's form of localPath, relative or absolute, rather than
            // the resolved full path.
            return Path.Combine(localPath, itemName);
        }

        /// <summary>
        /// Downloads the entries of remotePath whose names match the pattern into localPath,
        /// recursing into subdirectories. The same regex filters directory names, so a folder is
        /// entered only when its own name matches.
        /// </summary>
        public void GetFiles(string remotePath, string localPath, string searchPattern = "")
        {
            // IsMatch is applied to each entry's bare name, never to its full path, and each
            // recursive call rebuilds the regex.
            var searchRegex = new Regex(SearchHelper.WildCardToRegular(searchPattern));
            if (_connectionDetails.Protocol == Protocol.Sftp)
                using (var sftpClient = new SftpClient(_connectionDetails.ToConnectionInfo()))
                {
                    sftpClient.Connect();

                    // The SFTP branch creates the local folder itself, so each recursive level
                    // makes its subfolder before downloading into it.
                    if (!Directory.Exists(localPath))
                        Directory.CreateDirectory(localPath);

                    var matchingItems = sftpClient
                        .ListDirectory(remotePath).Where(item => searchRegex.IsMatch(item.Name));

                    foreach (var item in matchingItems)
                    {
                        // Without this skip, the server's "." and ".." entries would recurse into
                        // the same directory or its parent.
                        if (item.Name == "." || item.Name == "..")
                            continue;

                        var remoteSubDirectoryPath = Path.Combine(remotePath, item.Name);
                        var localSubDirectoryPath = GetLocalItemPath(localPath, item.Name);
                        if (localSubDirectoryPath == null)
                            continue;

                        // Each recursive GetFiles call opens a fresh connection for its level.
                        if (item.IsDirectory)
                            GetFiles(remoteSubDirectoryPath, localSubDirectoryPath, searchPattern);
                        else
                            using (var fileStream = File.Create(localSubDirectoryPath))
                            {
                                // File.Create truncates an existing local file before the download
                                // writes into it.
                                sftpClient.DownloadFile(remoteSubDirectoryPath, fileStream);
                            }
                    }

                    // Returning here keeps the SFTP path from falling through to the FTP client
                    // below.
                    return;
                }

            using (var ftpClient = new FtpClient(_connectionDetails.Host, _connectionDetails.Port,
                _connectionDetails.Credentials)
            {
                SslProtocols = (System.Security.Authentication.SslProtocols) _connectionDetails.Protocol
            })
            {
                ftpClient.Connect();

                // The listing comes from ListDirectory, which connects separately, so this client
                // is used only for downloads.
                var matchingItems = ListDirectory(remotePath)
                    .Items.Where(item => searchRegex.IsMatch(item.ItemName));

                foreach (var item in matchingItems)
                {
                    // Entries whose names would escape localPath are skipped before any transfer.
                    var localItemPath = GetLocalItemPath(localPath, item.ItemName);
                    if (localItemPath == null)
                        continue;

                    // Only File and Directory are handled. ToFtpItem already turns links into
                    // Directory, so links are followed like folders.
                    switch (item.ItemType)
                    {
                        case FileType.File:
                            // FluentFTP's DownloadFile takes the local path first, then the remote
                            // one.
                            ftpClient.DownloadFile(localItemPath,
                                Path.Combine(remotePath, item.ItemName));
                            break;
                        case FileType.Directory:
                            GetFiles(Path.Combine(remotePath, item.ItemName), localItemPath,
                                searchPattern);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Deletes matching files under path, and no directory is ever removed itself. Over SFTP,
        /// matching subdirectories are emptied by the same pattern.
        /// </summary>
        public void RemoveFiles(string path, string searchPattern = "")
        {
            var searchRegex = new Regex(SearchHelper.WildCardToRegular(searchPattern));

            if (_connectionDetails.Protocol == Protocol.Sftp)
                using (var sftpClient = new SftpClient(_connectionDetails.ToConnectionInfo()))
                {
                    sftpClient.Connect();

                    // Each item's FullName is the server's absolute path, so deletion and
                    // recursion do not depend on how path was written.
                    var matchingItems = sftpClient.ListDirectory(path)
                        .Where(item => searchRegex.IsMatch(item.Name));

                    foreach (var item in matchingItems)
                    {
                        // Skipping "." and ".." keeps the recursion from walking back into the
                        // same or the parent directory.
                        if (item.Name == "." || item.Name == "..")
                            continue;
                        // Recursion reapplies the pattern inside each matching directory and
                        // leaves the directory in place, even if it ends up empty.
                        if (item.IsDirectory)
                            RemoveFiles(item.FullName, searchPattern);
                        else
                            sftpClient.DeleteFile(item.FullName);
                    }

                    return;
                }

            using (var ftpClient = new FtpClient(_connectionDetails.Host, _connectionDetails.Port,
                _connectionDetails.Credentials)
            {
                SslProtocols = (System.Security.Authentication.SslProtocols) _connectionDetails.Protocol
            })
            {
                ftpClient.Connect();

                // The listing goes through ListDirectory on a separate connection; only the
                // deletions use this client.
                var matchingItems = ListDirectory(path)
                    .Items.Where(item => searchRegex.IsMatch(item.ItemName));

                foreach (var itemInfo in matchingItems)
                {
                    // Only files are deleted over FTP; matched directories are left alone, unlike
                    // RemoveFilesAsync, which empties them by the pattern.
                    switch (itemInfo.ItemType)
                    {
                        case FileType.File:
                            ftpClient.DeleteFile(Path.Combine(path, itemInfo.ItemName));
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Async counterpart of SynchronizeDirectories. It awaits GetFilesAsync, then
        /// RemoveFilesAsync when moving, so a failed download stops the method before any deletion.
        /// </summary>
        public async Task SynchronizeDirectoriesAsync(string remotePath, string localPath, bool move,
            string searchPattern = "")
        {
            if (_connectionDetails.Protocol == Protocol.Sftp)
                using (var sftpClient = new SftpClient(_connectionDetails.ToConnectionInfo()))
                {
                    sftpClient.Connect();
                    await GetFilesAsync(remotePath, localPath, searchPattern);
                    if (move)
                        await RemoveFilesAsync(remotePath, searchPattern);
                }
            else
                using (var ftpClient = new FtpClient(_connectionDetails.Host, _connectionDetails.Port,
                    _connectionDetails.Credentials)
                {
                    SslProtocols = (System.Security.Authentication.SslProtocols) _connectionDetails.Protocol
                })
                {
                    await ftpClient.ConnectAsync();
                    await GetFilesAsync(remotePath, localPath, searchPattern);
                    if (move)
                        await RemoveFilesAsync(remotePath, searchPattern);
                }
        }

        /// <summary>
        /// Gives the same result as ListDirectory. The SFTP branch connects synchronously and
        /// awaits the listing through the Renci.SshNet.Async extension.
        /// </summary>
        public async Task<RemoteDirectoryInfo> ListDirectoryAsync(string path)
        {
            RemoteDirectoryInfo? directoryInfo;
            if (_connectionDetails.Protocol == Protocol.Sftp)
                using (var sftpClient = new SftpClient(_connectionDetails.ToConnectionInfo()))
                {
                    sftpClient.Connect();
                    directoryInfo = new RemoteDirectoryInfo((await sftpClient.ListDirectoryAsync(path)).Select(file =>
                        file.ToFtpItem()));
                }
            else
                using (var ftpClient = new FtpClient(_connectionDetails.Host, _connectionDetails.Port,
                    _connectionDetails.Credentials)
                {
                    SslProtocols = (System.Security.Authentication.SslProtocols) _connectionDetails.Protocol
                })
                {
                    await ftpClient.ConnectAsync();
                    var listings = await ftpClient.GetListingAsync(path);
                    directoryInfo = new RemoteDirectoryInfo(listings?.Select(item => item.ToFtpItem()));
                }

            return directoryInfo;
        }

        /// <summary>
        /// The SFTP branch contains no await, so the returned task completes only after the folders
        /// exist. The FTP branch awaits both connecting and the forced creation.
        /// </summary>
        public async Task CreateDirectoryAsync(string path)
        {
            if (_connectionDetails.Protocol == Protocol.Sftp)
                using (var sftpClient = new SftpClient(_connectionDetails.ToConnectionInfo()))
                {
                    sftpClient.Connect();
                    sftpClient.CreateAllDirectories(path);
                }
            else
                using (var ftpClient = new FtpClient(_connectionDetails.Host, _connectionDetails.Port,
                    _connectionDetails.Credentials)
                {
                    SslProtocols = (System.Security.Authentication.SslProtocols) _connectionDetails.Protocol
                })
                {
                    await ftpClient.ConnectAsync();
                    await ftpClient.CreateDirectoryAsync(path, true);
                }
        }

        /// <summary>
        /// Follows the same steps as UploadFile: create the parent folder, then upload. The FTP
        /// branch streams the opened local file through UploadAsync with overwrite, rather than
        /// passing its path.
        /// </summary>
        public async Task UploadFileAsync(string remotePath, string localPath)
        {
            var directoryPath = Path.GetDirectoryName(remotePath);
            if (directoryPath == null)
                return;
            await CreateDirectoryAsync(directoryPath);

            if (_connectionDetails.Protocol == Protocol.Sftp)
                using (var sftpClient = new SftpClient(_connectionDetails.ToConnectionInfo()))
                {
                    sftpClient.Connect();
                    using (var fileStream = File.OpenRead(localPath))
                    {
                        await sftpClient.UploadAsync(fileStream, remotePath);
                    }
                }
            else
                using (var ftpClient = new FtpClient(_connectionDetails.Host, _connectionDetails.Port,
                    _connectionDetails.Credentials)
                {
                    SslProtocols = (System.Security.Authentication.SslProtocols) _connectionDetails.Protocol
                })
                {
                    await ftpClient.ConnectAsync();
                    using (var fileStream = File.OpenRead(localPath))
                    {
                        await ftpClient.UploadAsync(fileStream, remotePath, FtpRemoteExists.Overwrite);
                    }
                }
        }

        /// <summary>
        /// Mirrors GetFiles, but only the FTP listing and the FTP file downloads are awaited. SFTP
        /// work and every recursive descent run through the synchronous GetFiles.
        /// </summary>
        public async Task GetFilesAsync(string remotePath, string localPath, string searchPattern = "")
        {
            var searchRegex = new Regex(SearchHelper.WildCardToRegular(searchPattern));
            if (_connectionDetails.Protocol == Protocol.Sftp)
                using (var sftpClient = new SftpClient(_connectionDetails.ToConnectionInfo()))
                {
                    sftpClient.Connect();

                    if (!Directory.Exists(localPath))
                        Directory.CreateDirectory(localPath);

                    var matchingItems = sftpClient
                        .ListDirectory(remotePath).Where(item => searchRegex.IsMatch(item.Name));

                    foreach (var item in matchingItems)
                    {
                        if (item.Name == "." || item.Name == "..")
                            continue;

                        var remoteSubDirectoryPath = Path.Combine(remotePath, item.Name);
                        var localSubDirectoryPath = GetLocalItemPath(localPath, item.Name);
                        if (localSubDirectoryPath == null)
                            continue;

                        // Subdirectories go through the synchronous GetFiles, which blocks this
                        // call until the whole subtree is downloaded.
                        if (item.IsDirectory)
                            GetFiles(remoteSubDirectoryPath, localSubDirectoryPath, searchPattern);
                        else
                            using (var fileStream = File.Create(localSubDirectoryPath))
                            {
                                sftpClient.DownloadFile(remoteSubDirectoryPath, fileStream);
                            }
                    }

                    return;
                }

            using (var ftpClient = new FtpClient(_connectionDetails.Host, _connectionDetails.Port,
                _connectionDetails.Credentials)
            {
                SslProtocols = (System.Security.Authentication.SslProtocols) _connectionDetails.Protocol
            })
            {
                await ftpClient.ConnectAsync();

                // ListDirectoryAsync opens its own connection for the listing, so ftpClient serves
                // only the downloads.
                var remoteDirectoryInfo = await ListDirectoryAsync(remotePath);

                var matchingItems = remoteDirectoryInfo
                    .Items.Where(item => searchRegex.IsMatch(item.ItemName));

                foreach (var item in matchingItems)
                {
                    var localItemPath = GetLocalItemPath(localPath, item.ItemName);
                    if (localItemPath == null)
                        continue;

                    switch (item.ItemType)
                    {
                        case FileType.File:
                            // File.Create replaces any existing local file, and the stream is
                            // disposed only after the awaited download finishes.
                            using (var fileStream = File.Create(localItemPath))
                            {
                                await ftpClient.DownloadAsync(fileStream, Path.Combine(remotePath, item.ItemName));
                            }

                            break;
                        // The recursion goes through the synchronous GetFiles, which blocks the
                        // current thread for the whole subtree.
                        case FileType.Directory:
                            GetFiles(Path.Combine(remotePath, item.ItemName), localItemPath,
                                searchPattern);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Deletes matching files under path and empties matching subdirectories by the same
        /// pattern; no directory is deleted. Unlike RemoveFiles, searchPattern has no default here.
        /// </summary>
        public async Task RemoveFilesAsync(string path, string searchPattern)
        {
            var searchRegex = new Regex(SearchHelper.WildCardToRegular(searchPattern));

            if (_connectionDetails.Protocol == Protocol.Sftp)
                using (var sftpClient = new SftpClient(_connectionDetails.ToConnectionInfo()))
                {
                    sftpClient.Connect();

                    var matchingItems = sftpClient.ListDirectory(path)
                        .Where(item => searchRegex.IsMatch(item.Name));

                    foreach (var item in matchingItems)
                    {
                        if (item.Name == "." || item.Name == "..")
                            continue;
                        // The SFTP branch recurses synchronously; both branches keep directories
                        // and empty them by the pattern.
                        if (item.IsDirectory)
                            RemoveFiles(item.FullName, searchPattern);
                        else
                            sftpClient.DeleteFile(item.FullName);
                    }

                    return;
                }

            using (var ftpClient = new FtpClient(_connectionDetails.Host, _connectionDetails.Port,
                _connectionDetails.Credentials)
            {
                SslProtocols = (System.Security.Authentication.SslProtocols) _connectionDetails.Protocol
            })
            {
                await ftpClient.ConnectAsync();

                // The listing is fetched through ListDirectoryAsync on a separate connection.
                var remoteDirectoryInfo = await ListDirectoryAsync(path);

                var items = remoteDirectoryInfo
                    .Items.Where(item => searchRegex.IsMatch(item.ItemName));

                foreach (var item in items)
                {
                    switch (item.ItemType)
                    {
                        case FileType.File:
                            await ftpClient.DeleteFileAsync(Path.Combine(path, item.ItemName));
                            break;
                        case FileType.Directory:
                            // Each recursion level opens a new connection and is awaited before
                            // the loop moves to the next entry.
                            await RemoveFilesAsync(Path.Combine(path, item.ItemName), searchPattern);
                            break;
                    }
                }
            }
        }
    }
}

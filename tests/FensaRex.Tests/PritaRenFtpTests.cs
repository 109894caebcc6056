/*
 * Runs Session and FtpHandler against live FTP and SFTP servers. Host, ports, user, password and
 * home folder come from PRITAREN_FTP_* environment variables. Each test gets a fresh local temp
 * folder, deleted in Dispose, and a random remote folder name. Most tests are theories run once
 * per protocol. Files are first uploaded through the session, then listed, fetched, synchronised
 * or removed. Results are checked against the local disk and ListDirectory.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using FluentFTP;
using PritaRen;
using PritaRen.Ftp;
using Renci.SshNet.Common;
using Xunit;

namespace FensaRex.Tests
{
    /// <summary>
    /// Session and FtpHandler against the FTP and SFTP servers on 127.0.0.1 that
    /// Servers/start-ftp-servers.sh starts (sourced, it sets the PRITAREN_FTP_* settings read here).
    /// </summary>
    public class PritaRenFtpTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so each test gets its own local and remote
        /// names.
        /// </summary>
        private readonly string _local = Path.Combine(Path.GetTempPath(), "pritaren-" + Guid.NewGuid().ToString("N"));
        private readonly string _remote = "t" + Guid.NewGuid().ToString("N");

        public PritaRenFtpTests()
        {
            Directory.CreateDirectory(_local);
        }

        public void Dispose()
        {
            Directory.Delete(_local, true);
        }

        private static string Setting(string name)
        {
            // Throws when a setting is unset, so a missing server setup shows up as a clear
            // message instead of a null.
            return Environment.GetEnvironmentVariable(name) ??
                   throw new InvalidOperationException(name + " is not set: source tests/FensaRex.Tests/Servers/start-ftp-servers.sh first");
        }

        private static Session NewSession(string protocol, string password = null)
        {
            // Only the exact string "sftp" selects the SFTP port and protocol; any other value
            // uses FTP. A given password replaces the configured one.
            var sftp = protocol == "sftp";
            return new Session(new ConnectionDetails
            {
                Host = Setting("PRITAREN_FTP_HOST"),
                Port = int.Parse(Setting(sftp ? "PRITAREN_SFTP_PORT" : "PRITAREN_FTP_PORT")),
                Credentials = new NetworkCredential(Setting("PRITAREN_FTP_USER"), password ?? Setting("PRITAREN_FTP_PASSWORD")),
                Protocol = sftp ? Protocol.Sftp : Protocol.Ftp
            });
        }

        private string LocalFile(string name, string text)
        {
            var path = Path.Combine(_local, name);
            File.WriteAllText(path, text);
            return path;
        }

        // True when no stream holds the local file open any more.
        private static bool IsFree(string file)
        {
            // Opening with FileShare.None raises an IOException while any other handle on the file
            // is still open.
            try { File.Open(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose(); return true; }
            catch (IOException) { return false; }
        }

        private static string[] Files(RemoteDirectoryInfo info)
        {
            // Keeps only files and sorts them by name, so comparisons do not depend on the
            // server's listing order.
            return info.Items.Where(i => i.ItemType == FileType.File).Select(i => i.ItemName).OrderBy(n => n).ToArray();
        }

        [Theory]
        [InlineData("ftp")]
        [InlineData("sftp")]
        public void UploadFileToAnAbsolutePathCreatesTheFoldersAndListDirectoryShowsIt(string protocol)
        {
            var session = NewSession(protocol);

            // The upload uses an absolute path under the home folder, but the listings use
            // relative paths. Both missing folders are created along the way.
            session.UploadFile(Setting("PRITAREN_FTP_HOME") + "/" + _remote + "/in/a.txt", LocalFile("a.txt", "hello"));

            var listing = session.ListDirectory(_remote + "/in");
            var item = Assert.Single(listing.Items, i => i.ItemType == FileType.File);
            Assert.Equal("a.txt", item.ItemName);
            // 5 is the length of "hello".
            Assert.Equal(5, item.FileSize);
            Assert.Contains(session.ListDirectory(_remote).Items, i => i.ItemName == "in" && i.ItemType == FileType.Directory);
        }

        [Theory]
        [InlineData("ftp")]
        [InlineData("sftp")]
        public void GetFilesFetchesOnlyMatchingFilesAndRemoveFilesDeletesThem(string protocol)
        {
            var session = NewSession(protocol);
            session.UploadFile(_remote + "/a.csv", LocalFile("a.csv", "1;2"));
            session.UploadFile(_remote + "/b.txt", LocalFile("b.txt", "text"));
            var target = Path.Combine(_local, "got");
            Directory.CreateDirectory(target);

            // The pattern lets only a.csv through, and RemoveFiles with the same pattern leaves
            // b.txt behind.
            session.GetFiles(_remote, target, "*.csv");

            Assert.Equal(new[] { "a.csv" }, Directory.GetFiles(target).Select(Path.GetFileName).ToArray());
            Assert.Equal("1;2", File.ReadAllText(Path.Combine(target, "a.csv")));

            session.RemoveFiles(_remote, "*.csv");

            Assert.Equal(new[] { "b.txt" }, Files(session.ListDirectory(_remote)));
        }

        [Theory]
        [InlineData("ftp")]
        [InlineData("sftp")]
        public void SynchronizeDirectoriesWithMoveCopiesRemoteFilesHereAndRemovesThem(string protocol)
        {
            var session = NewSession(protocol);
            session.UploadFile(_remote + "/a.txt", LocalFile("a.txt", "A"));
            session.UploadFile(_remote + "/b.txt", LocalFile("b.txt", "B"));
            var target = Path.Combine(_local, "sync");
            Directory.CreateDirectory(target);

            // Passing true moves the files, so the remote folder ends with no files.
            session.SynchronizeDirectories(_remote, target, true, "*.txt");

            Assert.Equal("A", File.ReadAllText(Path.Combine(target, "a.txt")));
            Assert.Equal("B", File.ReadAllText(Path.Combine(target, "b.txt")));
            Assert.Empty(Files(session.ListDirectory(_remote)));
        }

        [Theory]
        [InlineData("ftp")]
        [InlineData("sftp")]
        public async Task AsyncFormsUploadListGetSynchronizeAndRemove(string protocol)
        {
            var session = NewSession(protocol);
            await session.CreateDirectoryAsync(_remote + "/empty");
            await session.UploadFileAsync(_remote + "/a.txt", LocalFile("a.txt", "A"));
            await session.UploadFileAsync(_remote + "/b.log", LocalFile("b.log", "B"));

            Assert.Equal(new[] { "a.txt", "b.log" }, Files(await session.ListDirectoryAsync(_remote)));

            var got = Path.Combine(_local, "got");
            Directory.CreateDirectory(got);
            await session.GetFilesAsync(_remote, got, "*.log");
            Assert.Equal(new[] { "b.log" }, Directory.GetFiles(got).Select(Path.GetFileName).ToArray());

            var sync = Path.Combine(_local, "sync");
            Directory.CreateDirectory(sync);
            // The move covers only *.txt, so b.log stays on the server until RemoveFilesAsync.
            await session.SynchronizeDirectoriesAsync(_remote, sync, true, "*.txt");
            Assert.Equal("A", File.ReadAllText(Path.Combine(sync, "a.txt")));
            Assert.Equal(new[] { "b.log" }, Files(await session.ListDirectoryAsync(_remote)));

            await session.RemoveFilesAsync(_remote, "*.log");
            Assert.Empty(Files(await session.ListDirectoryAsync(_remote)));
        }

        [Theory]
        [InlineData("ftp")]
        [InlineData("sftp")]
        public async Task APatternAlsoFiltersTheFilesOfAMatchedSubdirectory(string protocol)
        {
            var session = NewSession(protocol);
            session.UploadFile(_remote + "/data/dx.txt", LocalFile("dx.txt", "X"));
            session.UploadFile(_remote + "/data/keep.log", LocalFile("keep.log", "K"));

            var got = Path.Combine(_local, "got");
            // "d*" matches the subfolder "data", and inside it only dx.txt. The target folder is
            // not created beforehand.
            session.GetFiles(_remote, got, "d*");
            Assert.Equal(new[] { "dx.txt" }, Directory.GetFiles(Path.Combine(got, "data")).Select(Path.GetFileName).ToArray());

            var sync = Path.Combine(_local, "sync");
            Directory.CreateDirectory(sync);
            await session.SynchronizeDirectoriesAsync(_remote, sync, true, "d*");
            Assert.Equal(new[] { "dx.txt" }, Directory.GetFiles(Path.Combine(sync, "data")).Select(Path.GetFileName).ToArray());
            // The move removed only dx.txt; keep.log stays in the remote subfolder.
            Assert.Equal(new[] { "keep.log" }, Files(session.ListDirectory(_remote + "/data")));
        }

        [Theory]
        [InlineData("ftp")]
        [InlineData("sftp")]
        public async Task UploadsLeaveTheLocalFileFree(string protocol)
        {
            var session = NewSession(protocol);
            var file = LocalFile("a.txt", "A");

            // After both the synchronous and the asynchronous upload, no stream may still hold the
            // local file.
            session.UploadFile(_remote + "/a.txt", file);
            Assert.True(IsFree(file));
            await session.UploadFileAsync(_remote + "/b.txt", file);
            Assert.True(IsFree(file));
        }

        [Fact]
        public void WrongPasswordGivesTheLibrariesAuthenticationErrors()
        {
            // A wrong password surfaces as the FTP or SSH library's own authentication exception.
            Assert.Throws<FtpAuthenticationException>(() => NewSession("ftp", "wrong").ListDirectory("."));
            Assert.Throws<SshAuthenticationException>(() => NewSession("sftp", "wrong").ListDirectory("."));
        }

        [Fact]
        public void FtpHandlerUploadsDownloadsAndDeletesThroughItsFtpClient()
        {
            // FtpHandler takes the host and port as one "host:port" string.
            var handler = new FtpHandler(Setting("PRITAREN_FTP_HOST") + ":" + Setting("PRITAREN_FTP_PORT"),
                Setting("PRITAREN_FTP_USER"), Setting("PRITAREN_FTP_PASSWORD"));
            var session = NewSession("ftp");
            var remoteFile = _remote + "/up/a.txt";

            var localFile = LocalFile("a.txt", "from handler");
            handler.UpLoadFile(remoteFile, localFile);
            WaitFor(() => Files(session.ListDirectory(_remote + "/up")).Length == 1);
            WaitFor(() => IsFree(localFile));

            // This DownloadFile overload returns a stream, which is read to the end.
            using (var reader = new StreamReader(handler.DownloadFile(remoteFile)))
                Assert.Equal("from handler", reader.ReadToEnd());

            var downloaded = Path.Combine(_local, "down.txt");
            handler.DownloadFile(remoteFile, downloaded);
            WaitFor(() => File.ReadAllText(downloaded) == "from handler");

            handler.DeleteFile(remoteFile);
            WaitFor(() => Files(session.ListDirectory(_remote + "/up")).Length == 0);
        }

        // FtpHandler starts its transfers without waiting for them.
        private static void WaitFor(Func<bool> done)
        {
            // Polls up to 100 times at 100 ms, about ten seconds. It then checks once more, so a
            // timeout fails the test.
            for (var i = 0; i < 100 && !done(); i++)
                System.Threading.Thread.Sleep(100);
            Assert.True(done());
        }
    }
}

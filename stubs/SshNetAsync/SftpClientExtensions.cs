// Stand-in for the Renci.SshNet.Async package (not served here): the Task forms of SftpClient's
// Begin/End methods that PritaRen.Ftp.Session calls, over SSH.NET.
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Renci.SshNet.Sftp;

namespace Renci.SshNet.Async
{
    public static class SftpClientExtensions
    {
        public static Task<IEnumerable<ISftpFile>> ListDirectoryAsync(this SftpClient client, string path)
        {
            return Task<IEnumerable<ISftpFile>>.Factory.FromAsync(
                (callback, state) => client.BeginListDirectory(path, callback, state), client.EndListDirectory, null);
        }

        public static Task UploadAsync(this SftpClient client, Stream input, string path)
        {
            return Task.Factory.FromAsync(
                (callback, state) => client.BeginUploadFile(input, path, callback, state), client.EndUploadFile, null);
        }
    }
}

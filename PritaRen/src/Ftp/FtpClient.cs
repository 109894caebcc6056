using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using FluentFTP;

namespace PritaRen.Ftp
{
    /// <summary>
    /// FluentFTP's client, which Session drives directly, with the IFtpClient transfers FtpHandler
    /// hands on. The address is a host, "host:port" or an ftp:// URL; port, when given, overrides
    /// the address's port. Each transfer logs in on a connection of its own, so transfers started
    /// together do not share one.
    /// </summary>
    public class FtpClient : FluentFTP.FtpClient, IFtpClient
    {
        public FtpClient(string host, int port, NetworkCredential credentials) : base(host, port, credentials)
        {
        }

        public FtpClient(string address, string username, string password, int? port)
            : this(new Uri(address.Contains("://") ? address : "ftp://" + address), new NetworkCredential(username, password), port)
        {
        }

        private FtpClient(Uri address, NetworkCredential credentials, int? port) : base(address.Host, port ?? address.Port, credentials)
        {
        }

        private async Task<FtpClient> ConnectNewAsync()
        {
            var client = new FtpClient(Host, Port, Credentials) { SslProtocols = SslProtocols };
            try
            {
                await client.ConnectAsync().ConfigureAwait(false);
                return client;
            }
            catch
            {
                client.Dispose();
                throw;
            }
        }

        public async Task DeleteAsync(string file)
        {
            using (var client = await ConnectNewAsync().ConfigureAwait(false))
            {
                await client.DeleteFileAsync(file).ConfigureAwait(false);
            }
        }

        public async Task DownloadAsync(string source, string destinationFile)
        {
            using (var client = await ConnectNewAsync().ConfigureAwait(false))
            {
                await client.DownloadFileAsync(destinationFile, source, FtpLocalExists.Overwrite).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The whole file in memory, positioned at its start.
        /// </summary>
        public async Task<Stream> DownloadStreamAsync(string source)
        {
            var stream = new MemoryStream();
            using (var client = await ConnectNewAsync().ConfigureAwait(false))
            {
                await client.DownloadAsync(stream, source).ConfigureAwait(false);
            }

            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Writes the stream from its current position to the destination, creating its folders.
        /// </summary>
        public async Task UploadStreamAsync(string destination, Stream stream)
        {
            using (var client = await ConnectNewAsync().ConfigureAwait(false))
            {
                await client.UploadAsync(stream, destination, FtpRemoteExists.Overwrite, true).ConfigureAwait(false);
            }
        }
    }
}

/*
 * Gives synchronous delete, download and upload calls over an IFtpClient. Most calls start the
 * client's async operation and return without waiting for it. Only the stream download blocks
 * until it has the result.
 */
using System.IO;
using PritaRen.Ftp;

namespace PritaRen
{
    /// <summary>
    /// Klasse til nemmere brug af FTP
    /// </summary>
    public class FtpHandler
    {
        private readonly IFtpClient _ftpClient;

        public FtpHandler(string address, string username, string password)
        {
            // A FtpClient is built from the address and credentials, with its last argument left
            // null.
            _ftpClient = new FtpClient(address, username, password, null);
        }

        public FtpHandler(IFtpClient ftpClient)
        {
            _ftpClient = ftpClient;
        }

        public void DeleteFile(string file)
        {
            // The delete is started but not awaited, so the file may still exist when this
            // returns.
            _ftpClient.DeleteAsync(file);
        }

        public void DownloadFile(string source, string destinationFile)
        {
            // An empty destination file is created first when missing, and the download is then
            // started without waiting.
            if (!File.Exists(destinationFile))
            {
                File.Create(destinationFile).Dispose();
            }
            _ftpClient.DownloadAsync(source, destinationFile);
        }

        public Stream DownloadFile(string source)
        {
           // Blocks on Result until the stream is available. A failure surfaces as an
           // AggregateException.
           return _ftpClient.DownloadStreamAsync(source).Result;
        }

        public void UpLoadFile(string destination, string originFile)
        {
            // A missing local file is ignored without an error.
            if (!File.Exists(originFile))
                return;

            // The upload starts and the method returns at once; the stream is closed when it ends.
            var fileStream = new FileStream(originFile, FileMode.Open, FileAccess.Read);
            _ftpClient.UploadStreamAsync(destination, fileStream).ContinueWith(upload => fileStream.Dispose());
        }

        /// <summary>
        /// The caller owns originStream. It is not disposed here, and the upload is not awaited.
        /// </summary>
        public void UpLoadFile(string destination, Stream originStream)
        {
            _ftpClient.UploadStreamAsync(destination, originStream);
        }
}
}

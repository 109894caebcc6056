using System.IO;
using System.Threading.Tasks;

namespace PritaRen.Ftp
{
    /// <summary>
    /// The file transfers FtpHandler hands to its client.
    /// </summary>
    public interface IFtpClient
    {
        Task DeleteAsync(string file);

        Task DownloadAsync(string source, string destinationFile);

        Task<Stream> DownloadStreamAsync(string source);

        Task UploadStreamAsync(string destination, Stream stream);
    }
}

using System.Security.Authentication;

namespace PritaRen.Ftp
{
    /// <summary>
    /// The FTP values are the SslProtocols the FTP client is given; Sftp uses SSH instead.
    /// </summary>
    public enum Protocol
    {
        Ftp = SslProtocols.None,
        Sftp = -1
    }
}

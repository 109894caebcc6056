using System.Net;

namespace PritaRen.Ftp
{
    /// <summary>
    /// Where and how Session connects: host, port, user credentials and protocol.
    /// </summary>
    public class ConnectionDetails
    {
        public string Host { get; set; }

        public int Port { get; set; }

        public NetworkCredential Credentials { get; set; }

        public Protocol Protocol { get; set; }
    }
}

/*
 * Runs a throwaway SMTP endpoint for the mail tests. The constructor starts a loopback listener on
 * a port the OS picks and launches Serve in the background. Serve accepts sessions one after
 * another, answers each command line with a fixed reply, and puts each finished DATA block in
 * Messages for the test thread to inspect. The listener is shared between Serve and Dispose;
 * stopping it makes the pending accept fail, which ends the loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace FensaRex.Tests
{
    /// <summary>
    /// A minimal SMTP server on 127.0.0.1 and a free port for MailHandler tests: it accepts one
    /// session at a time and keeps each message's envelope and DATA text. With auth it offers
    /// AUTH LOGIN and keeps the decoded credentials in the message.
    /// </summary>
    public sealed class IMelroRenSmtpSink : IDisposable
    {
        /// <summary>
        /// Port 0 lets the OS choose a free port; Host and Port read the real endpoint, which is
        /// only meaningful after Start.
        /// </summary>
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        /// <summary>
        /// Holds one string per completed DATA block; adds happen on the Serve thread under a lock
        /// on the list itself.
        /// </summary>
        public List<string> Messages { get; } = new List<string>();
        public string Host => ((IPEndPoint)_listener.LocalEndpoint).Address.ToString();
        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

        private readonly bool _auth;

        public IMelroRenSmtpSink(bool auth = false)
        {
            _auth = auth;
            // Start runs before Serve is scheduled, so Port is usable as soon as the constructor
            // returns and a client that connects early waits in the listen queue.
            _listener.Start();
            // Serve runs in the background and is never awaited; it ends only when accepting
            // fails.
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (true)
            {
                TcpClient client;
                // Once Dispose stops the listener the pending accept throws, and returning here is
                // how the loop ends.
                try { client = await _listener.AcceptTcpClientAsync(); }
                catch (Exception) { return; }
                // Sessions are served one after another; a second client waits until the first
                // disconnects or sends QUIT.
                using (client)
                using (var stream = client.GetStream())
                {
                    var reader = new StreamReader(stream, Encoding.ASCII);
                    // AutoFlush sends each reply at once instead of leaving it buffered, and CRLF
                    // is the line ending SMTP uses.
                    var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
                    // Collects the lines of the message being built in this session; it is cleared
                    // after each DATA, so a second message in the same session starts empty.
                    var message = new StringBuilder();
                    writer.WriteLine("220 localhost SMTP sink");
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        // Upper case is used for matching only; the original line is what gets
                        // recorded.
                        var command = line.ToUpperInvariant();
                        // Without auth an EHLO falls through to the plain 250 OK below, so no AUTH
                        // extension is listed.
                        if (_auth && command.StartsWith("EHLO"))
                        {
                            writer.WriteLine("250-localhost");
                            writer.WriteLine("250 AUTH LOGIN");
                        }
                        else if (command.StartsWith("AUTH LOGIN"))
                        {
                            // The username prompt comes before the password prompt, both answers
                            // are base64-decoded, and the pair is recorded as one line of the form
                            // AUTH user password.
                            var user = Decode(Prompt(reader, writer, "VXNlcm5hbWU6"));
                            message.AppendLine("AUTH " + user + " " + Decode(Prompt(reader, writer, "UGFzc3dvcmQ6")));
                            writer.WriteLine("235 OK");
                        }
                        else if (command.StartsWith("DATA"))
                        {
                            writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                            // Reads body lines until a line holding only a dot or the end of the
                            // stream; the dot itself is not recorded.
                            while ((line = reader.ReadLine()) != null && line != ".")
                                message.AppendLine(line);
                            lock (Messages) Messages.Add(message.ToString());
                            message.Clear();
                            writer.WriteLine("250 OK");
                        }
                        else if (command.StartsWith("QUIT"))
                        {
                            writer.WriteLine("221 Bye");
                            break;
                        }
                        else
                        {
                            // MAIL and RCPT lines are kept verbatim for the tests to inspect;
                            // every other command just gets 250 OK.
                            if (command.StartsWith("MAIL") || command.StartsWith("RCPT"))
                                message.AppendLine(line);
                            writer.WriteLine("250 OK");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends a 334 reply carrying the challenge and returns the client's next line as the
        /// answer.
        /// </summary>
        private static string Prompt(StreamReader reader, StreamWriter writer, string challenge)
        {
            writer.WriteLine("334 " + challenge);
            return reader.ReadLine();
        }

        private static string Decode(string base64) => Encoding.UTF8.GetString(Convert.FromBase64String(base64));

        /// <summary>
        /// Stopping the listener makes the waiting accept in Serve fail, which ends the background
        /// loop.
        /// </summary>
        public void Dispose() => _listener.Stop();
    }
}

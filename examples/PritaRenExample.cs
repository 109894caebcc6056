/*
 * Runs the PritaRen helpers in one of two modes, chosen by how many arguments there are. Five or
 * more arguments open an FTP or SFTP session and list a remote folder. Fewer arguments run the IoC
 * configuration, encryption round trip, XML save and load, Excel column and wildcard helpers in
 * turn, and then a logging call. The XML step writes a file in the temp folder, reads it back and
 * deletes it.
 */
using System;
using System.IO;
using System.Net;
using KonvToolboxWin;
using Microsoft.Extensions.Logging;
using PritaRen;
using PritaRen.Ftp;

namespace Examples
{
    public static class PritaRenExample
    {
        public class Setting
        {
            public CData Connection { get; set; }
        }

        /// <summary>
        /// Without arguments: the toolbox helpers on a few values. With "ftp|sftp host port user
        /// password [remotePath]": lists the remote folder through Session.
        /// </summary>
        public static void Run(string[] args)
        {
            if (args.Length >= 5)
            {
                // The protocol is SFTP only when the first argument equals "sftp", ignoring case;
                // any other word gives FTP. int.Parse throws on a port that is not a number.
                var session = new Session(new ConnectionDetails
                {
                    Protocol = args[0].Equals("sftp", StringComparison.OrdinalIgnoreCase) ? Protocol.Sftp : Protocol.Ftp,
                    Host = args[1],
                    Port = int.Parse(args[2]),
                    Credentials = new NetworkCredential(args[3], args[4])
                });
                // Without a sixth argument, the current remote folder "." is listed.
                foreach (var item in session.ListDirectory(args.Length > 5 ? args[5] : ".").Items)
                    Console.WriteLine($"{item.ItemType} {item.ItemName} {item.FileSize}");
                return;
            }

            var ioc = IocHandler.Instance.GetIoC("example");
            ioc.Configuration["greeting"] = "Hej";
            Console.WriteLine($"IoC '{ioc.Name}' greeting: {ioc.GetConfiguration<string>("greeting")}");

            var security = new Security("passphrase", "saltvalue", "SHA256", 100, "ABCDEFGHIJKLMNOP", 256);
            var encrypted = security.Encrypt("Server=.;Database=Drift");
            Console.WriteLine($"Encrypted: {encrypted} -> {security.Decrypt(encrypted)}");

            // The s format gives a text like yyyy-MM-ddTHH:mm:ss, which contains colons,
            // characters Windows does not allow in file names; it therefore passes through
            // FixFileName with '_' as the replacement.
            var file = Path.Combine(Path.GetTempPath(), PathHelper.FixFileName($"{DateTime.Now:s}example.xml", '_'));
            SerializerHelper.SaveXml(new Setting { Connection = "a < b" }, file);
            Console.WriteLine(File.ReadAllText(file));
            Console.WriteLine($"Read back: {SerializerHelper.LoadXml<Setting>(file).Connection}");
            File.Delete(file);

            // With 1-based columns, AB works out as 1×26 + 2 = 28, so each call's input is the
            // other's expected output.
            Console.WriteLine($"Column 28 = {NumericExcelCharHelper.GetExcelCharFromNumber(28)}, AB = {NumericExcelCharHelper.GetNumberFromExcelChar("AB")}");
            Console.WriteLine($"*.txt as regex: {SearchHelper.WildCardToRegular("*.txt")}");
            LoggerFactory.CreateLogger("PritaRenExample").LogWarning(new Exception("outer", new Exception("inner")), "Logged through the event log handler");
        }
    }
}

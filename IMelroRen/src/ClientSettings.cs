/*
 * Returns the per-user application data folder for the client, creating it first if it is missing,
 * so callers can write files into the returned path straight away.
 */
using System;
using System.IO;

namespace IMelroRen
{
    public class ClientSettings
    {
        public static string AppDataLibrary()
        {
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            var path = Path.Combine(folder, "FensaRexClient");
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            return path;
        }
    }
}

/*
 * Installs or removes a plug-in by program code, then restarts the plug-in scheduling.
 * DownLoadPlugin finds the customer through the license database named in the server settings,
 * asks the module server for its controllers, and saves the one with that code into the service
 * folder. RemovePlugin finds the plug-in's file through ControllerLoad.FindControllers and deletes
 * it. Both report failure by returning false rather than throwing.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using IMelroRen;

namespace FensaRex.WindowsService.Loader
{
    /// <summary>
    /// Fetches a plug-in from the maker's module server into the service folder, or removes one from it.
    /// </summary>
    public static class InstallPluginHelper
    {
        public static bool DownLoadPlugin(int programCode)
        {
            try
            {
                var settings = SettingsLoader.GetServerSettings(null);
                // Without a configured license database there is no customer to look up, so
                // nothing is downloaded.
                if (settings.Setting?.Database == null)
                    return false;
                var database = new KonvBririZaToolbox.Db.BririZaDatabase(false)
                {
                    Connectionstring = EncryptionSecurity.Decrypt(settings.Setting.Database.ToString()),
                };
                var serviceDetaljer = database.FindServiceDetaljer(true);
                var item = ModuleCaller.ModuleCaller.GetTechControllerInfo("YOUR-APP-CODE", "DataLookup", "YOUR-LICENSE-KEY", serviceDetaljer.Debitor)
                    ?.FirstOrDefault(c => c.ProgramCode == programCode);
                // A missing controller, or one without a download link, gives false before any
                // file is touched.
                if (string.IsNullOrEmpty(item?.DownloadLink))
                    return false;

                // The file name comes from the path of the download link, and DownloadFile
                // overwrites any existing file of that name.
                var target = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.GetFileName(new Uri(item.DownloadLink).LocalPath));
                using (var client = new WebClient())
                    client.DownloadFile(item.DownloadLink, target);
                // Only the auto plug-ins are reloaded and rescheduled; the HTTP server stays open.
                Program.ReStartService();
                return true;
            }
            catch (Exception e)
            {
                LogHandler.HandleMessage(System.Diagnostics.EventLogEntryType.Error, $"Plugin {programCode} kunne ikke hentes: {e.Message}", false);
                return false;
            }
        }

        public static bool RemovePlugin(int programCode)
        {
            // The file name comes from the scan, so only a file that yields ApiInfo there can be
            // removed.
            var plugin = ControllerLoad.FindControllers().FirstOrDefault(c => c.ProgramCode == programCode);
            if (plugin == null)
                return false;
            try
            {
                File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, plugin.ControllerFile));
                Program.ReStartService();
                return true;
            }
            catch (Exception e)
            {
                LogHandler.HandleMessage(System.Diagnostics.EventLogEntryType.Error, $"Plugin {programCode} kunne ikke fjernes: {e.Message}", false);
                return false;
            }
        }
    }
}

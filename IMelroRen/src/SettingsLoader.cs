using System;
using System.IO;
using System.Linq;
using PritaRen;

namespace IMelroRen
{
    public class SettingsLoader
    {
        public static FensaRexSetting GetServerSettings(string installPath = null)
        {
            var fileName = GetFileName(installPath);
            KonvToolboxWin.EventLogHandler.WriteToEventLog("IMelroRen.SettingsLoader", "Application", $"Loaded settings from {fileName}", System.Diagnostics.EventLogEntryType.Information);
            // A missing file gives an empty FensaRexSetting with all properties null. The "Loaded"
            // log entry is written even then.
            return File.Exists(fileName)
                           ? SerializerHelper.LoadXml<FensaRexSetting>(fileName)
                           : new FensaRexSetting();

            
        }
        public static void SetServerSettings(FensaRexSetting settings, string installFolder = null)
        {
            var fileName = GetFileName(installFolder);
            KonvToolboxWin.EventLogHandler.WriteToEventLog("IMelroRen.SettingsLoader", "Application", $"Saved settings to {fileName}", System.Diagnostics.EventLogEntryType.Information);
            // Overwrites the file at the same location that GetServerSettings reads.
            SerializerHelper.SaveXml(settings, fileName);
        }
        /// <summary>
        /// Get the filename of the settings file, next to the service exe if it is installed as service
        /// </summary>
        private static string GetFileName(string installPath)
        {
            // When the service exe sits in the base directory, installPath is ignored and the file
            // beside the exe is always used. The name comparison ignores case.
            var folder = AppDomain.CurrentDomain.BaseDirectory;
            var fileName = Path.Combine(folder, Consts.DatabasefileName);
            var hasExe = Directory.GetFiles(folder).Any(s => Path.GetFileName(s).Equals("FensaRex.WindowsService.Exe", StringComparison.InvariantCultureIgnoreCase));
            if (hasExe)
                return fileName;

            if (installPath != null && !string.IsNullOrWhiteSpace(installPath))
                return Directory.Exists(installPath) ? Path.Combine(installPath, Consts.DatabasefileName) : installPath;
            return fileName;
        }
    }
}

/*
 * Finds FensaRexSettings.xml in the folder of the service executable named by the registry
 * ImagePath. Before the file is changed, it copies it to a time-stamped backup under the user's
 * ApplicationData\Backup folder. Copy failures are written to the event log and shown in an error
 * dialog, with a separate message when the disk is full.
 */
using System;
using System.IO;
using PritaRen;
using KonvUiToolbox;
using KonvToolboxWin;
using Microsoft.Win32;

namespace DaConfigurator
{
    public static class SettingsHandler
    {
        private const string ExecutableFileName = "FensaRex.WindowsService.Exe";
        public static string GetSettingsFileName()
        {
            using var registryKey = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\services\\FensaRexServer");
            if (registryKey != null)
            {
                //remove the quotes from the string
                var serviceExeFilename = registryKey.GetValue("ImagePath")?.ToString()?.Replace("\"", "");
                return Path.Combine(
                            //service dir
                            Path.GetDirectoryName(serviceExeFilename) ?? string.Empty,
                            //Configuration File
                            "FensaRexSettings.xml");
            }
            // Null means the service is not registered, and callers must handle that.
            return null;
        }



        /// <summary>
        /// Make a backup before modify config file
        /// </summary>
        public static void BackupServerSettings()
        {
            // Without a service registration, the file is looked for in this program's base
            // directory.
            var serverFile = GetSettingsFileName() ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory ?? string.Empty, "FensaRexSettings.xml");
            // The "s" format gives a sortable timestamp that contains colons, which a Windows file
            // name cannot hold. That is why the name goes through PathHelper.FixFileName with '_'.
            var backup = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Backup", PathHelper.FixFileName(string.Format("{0:s}{1}", DateTime.Now, "FensaRexSettings.xml"), '_'));
            try
            {
                //check if the source file exists
                if (File.Exists(serverFile))
                {
                    // CreateDirectory does nothing if Backup already exists.
                    Directory.CreateDirectory(Path.GetDirectoryName(backup) ?? string.Empty);
                    // Overwriting is allowed, so two backups made in the same second keep only the
                    // later copy.
                    File.Copy(serverFile, backup, true);

                }
            }
            //no space on disk
            catch (Exception e) when ((e.HResult & 0xFFFF) == 0x27 || (e.HResult & 0xFFFF) == 0x70)
            {
                // The filter compares the low 16 bits of HResult with the two codes it treats as a
                // full disk. Every other exception falls to the general handler below.
                EventLogHandler.WriteToEventLog("Ikke nok plads. Error " + WinApiHelper.FlattenException(e), System.Diagnostics.EventLogEntryType.Error);
                Dialogs.ErrorBox("Der er ikke nok plads på disken. Venligst ryd op og prøv igen.", "");
            }
            catch (Exception e)
            {
                // After either handler the method returns normally, so Main carries on without a
                // backup.
                EventLogHandler.WriteToEventLog(WinApiHelper.FlattenException(e), System.Diagnostics.EventLogEntryType.Error);
                Dialogs.ErrorBox("Der er sket en fatal fejl og der kan ikke kopieres til disken. Få din administrator til at kigge på log filerne.", "");
            }
        }

    }

}

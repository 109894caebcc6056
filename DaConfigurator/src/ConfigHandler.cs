using Microsoft.Win32;
using System.Configuration;
namespace DaConfigurator
{
    public class ConfigHandler
    {
        /// <summary>
        /// Load config file
        /// </summary>
        /// <param name="filename">fensarex server config file</param>
        /// <returns></returns>
        public static Configuration LoadConfigFile(string filename)
        {

            return GetConfig(filename);
        }

        /// <summary>
        /// Get config based on filename
        /// </summary>
        /// <param name="filename">fensarex server config file</param>
        /// <returns></returns>
        private static Configuration GetConfig(string filename)
        {
            var map = new ExeConfigurationFileMap
            {
                ExeConfigFilename = filename
            };
            // ConfigurationUserLevel.None maps only this one file, with no per-user layer, so a
            // later Save writes back to this file.
            return ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
        }



        /// <summary>
        /// Gets the fensarex server config file
        /// </summary>
        /// <returns></returns>
        public static string GetConfigFileName()
        {
            // The service's registered ImagePath points to its exe, and the config file sits
            // beside it as "<exe>.config".
            using var registryKey = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\services\\FensaRexServer");
            if (registryKey != null)
            {
                //remove the quotes from the string
                var serviceExeFilename = registryKey.GetValue("ImagePath")?.ToString().Replace("\"", "");
                return serviceExeFilename + ".config";
            }
            else
            {
                // If the service is not registered, use the config file that sits beside this
                // tool's own executable.
                var dir = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) ?? string.Empty;
                return System.IO.Path.Combine(dir, "FensaRex.WindowsService.exe.config");
            }
        }

    }
}

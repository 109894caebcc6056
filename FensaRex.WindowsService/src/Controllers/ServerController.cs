/*
 * Exposes HTTP GET endpoints for administering the service. They restart it, install or remove a
 * plugin through InstallPluginHelper, record a plugin's program code and version in the saved
 * server settings, and report the version of the assembly that holds this controller.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web.Http;
using FensaRex.WindowsService.Loader;
using IMelroRen;
using PritaRen;

namespace FensaRex.WindowsService.Controllers
{
    public class ServerController : ApiController
    {
        [HttpGet]
        [Route("Server/Restart")]
        public bool Restart()
        {
            // The caller gets true whatever ReStartService does, provided it returns without
            // throwing.
            Program.ReStartService();
            return true;
        }

        [HttpGet]
        [Route("Server/InstallPlugin")]
        public bool InstallPlugin(int programCode, bool install)
        {

            // The install flag chooses between downloading and removing, and the helper's result
            // is returned unchanged.
            if (install)
                return InstallPluginHelper.DownLoadPlugin(programCode);
            return InstallPluginHelper.RemovePlugin(programCode);
        }

        [HttpGet]
        [Route("Server/RegisterPlugin")]
        public bool RegisterPlugin(int programCode, string version, bool install)
        {
            FensaRexSetting settings = SettingsLoader.GetServerSettings(null);
            // Works on a list copy of the registered plugins, or on an empty list when Setting or
            // Plugins is null. The whole array is written back below.
            List<FensaRexSettingSettingPlugin> plugins = settings.Setting?.Plugins?.ToList() ?? new List<FensaRexSettingSettingPlugin>();

            if (install)
            {
                // Program codes stay unique: an existing entry is left alone and its version is
                // not updated. Example: with {10, 20} registered, installing 20 with a new version
                // changes nothing, but the settings are still saved.
                if (plugins.All(p => p.ProgramCode != programCode))
                {
                    plugins.Add(new FensaRexSettingSettingPlugin
                    {
                        ProgramCode = programCode,
                        Version = (CData)version
                    });
                }
            }
            else
            {
                // Only the first entry with this code is removed.
                if (plugins.Any(p => p.ProgramCode == programCode))
                    plugins.Remove(plugins.First(p => p.ProgramCode == programCode));

            }

            if (settings.Setting == null)
                settings.Setting = new FensaRexSettingSetting();
            settings.Setting.Plugins = plugins.ToArray();
            SettingsLoader.SetServerSettings(settings, null);
            // Returns true on every path that does not throw.
            return true;
        }

        [HttpGet]
        [Route("Server/ServerVersion")]
        public string ServerVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
    }
}

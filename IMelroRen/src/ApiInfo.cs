/*
 * Serializable record describing one controller assembly and the settings it takes. The
 * constructor starts SettingTypes empty so that PluginContainer can loop over it without a null
 * check.
 */
using System.Collections.Generic;

namespace IMelroRen
{
    [System.Serializable]
    public class ApiInfo
    {
        public ApiInfo()
        {
            SettingTypes = new List<SettingsType>();
        }
        public string ControllerName { get; set; }
        public int ProgramCode { get; set; }
        public string ControllerVersion { get; set; }
        public string ControllerFile { get; set; }
        public string Description { get; set; }
        public List<SettingsType> SettingTypes { get; set; }
        public string DownloadLink { get; set; }
    }
}

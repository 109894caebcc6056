/*
 * Display row for one setting pair, copying the type and value from a PluginContainer SettingTypes
 * entry. SettingsString is the type's label, or empty when there is none. The constructor leaves
 * Connectionstring and PluginTargetDatabase null.
 */
using System.Collections.Generic;
using PritaRen;

namespace IMelroRen
{
    public class PluginSetupDisplay
    {
        public PluginSetupDisplay(KeyValuePair<SettingsType, string> data)
        {
            SettingsType = data.Key;
            Data = data.Value;
        }
        public SettingsType SettingsType { get; set; }
        public string SettingsString => SettingsType.GetStringValue() ?? string.Empty;
        public string Data { get; set; }
        public string Connectionstring { get; set; }
        public string PluginTargetDatabase { get; set; }
    }
}

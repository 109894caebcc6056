/*
 * View model for one plugin in a list. It is built either from an ApiInfo, always as an auto
 * plugin, or from explicit values. SetValues maps an interface name to a PluginTypes value, Clone
 * copies the object with its own settings list, and UpdateSettings fills setting values from the
 * server settings file. HasSetup becomes true once a setting type is declared or a stored setting
 * is applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PritaRen;

namespace IMelroRen.Model
{
    public class PluginContainer
    {
        public int ProgramCode { get; set; }
        public PluginTypes PluginType { get; set; } = PluginTypes.Ukendt;
        public string Version { get; set; }
        public string CaptionString { get; set; }
        public bool Active { get; set; }
        public bool HasSetup { get; set; }
        public List<KeyValuePair<SettingsType, string>> SettingTypes { get; set; }
        public string Info { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Display text for the plugin type. It is empty when GetStringValue returns null.
        /// </summary>
        public string PluginTypeString => PluginType.GetStringValue() ?? string.Empty; 

        public string Pluginstring { get; set; }

        public string DownloadLink { get; set; }
        

        public PluginContainer(ApiInfo apiInfo)
        {
            // SetValues touches no list, so calling it before SettingTypes exists does no harm.
            // The type is fixed as an auto plugin whatever the program code is.
            SetValues(apiInfo.ControllerVersion, apiInfo.ControllerName, "IFFensaRexAutoPlugin", apiInfo.ProgramCode);
            SettingTypes = new List<KeyValuePair<SettingsType, string>>();
            HasSetup = false;
            Description = apiInfo.Description;
            DownloadLink = apiInfo.DownloadLink;
            // Each declared setting type starts with an empty value. HasSetup ends true exactly
            // when the ApiInfo lists at least one type.
            foreach (var type in apiInfo.SettingTypes)
            {
                var data = new KeyValuePair<SettingsType, string>(type, "");
                SettingTypes.Add(data);
                HasSetup = true;
            }
        }

        public void SetValues(string version, string captionString, string type, int programCode)
        {
            // IFFensaRex and IFFensaRexDb both map to UiPlugin. An unknown name leaves PluginType
            // unchanged (Ukendt on a new instance), but Pluginstring still records that name.
            switch (type)
            {
                case "IFFensaRex":
                    PluginType = PluginTypes.UiPlugin;
                    break;
                case "IFFensaRexDb":
                    PluginType = PluginTypes.UiPlugin;
                    break;
                case "IFFensaRexPlugin":
                    PluginType = PluginTypes.CommonPlugin;
                    break;
                case "IFFensaRexAutoPlugin":
                    PluginType = PluginTypes.AutoPlugin;
                    break;
            }
            
            Pluginstring = type;
            Version = version;
            ProgramCode = programCode;
            CaptionString = captionString;
        }

        public PluginContainer(string version, string captionString, string type, int programCode)
        {
            SettingTypes = new List<KeyValuePair<SettingsType, string>>();
            SetValues(version, captionString, type, programCode);
        }

        /// <summary>
        /// Active is not copied, so the clone starts inactive. PluginType is recomputed from
        /// Pluginstring by SetValues, and null strings come across as empty strings.
        /// </summary>
        public PluginContainer Clone()
        {
            var pluginContainer = new PluginContainer(Version ?? string.Empty, CaptionString ?? string.Empty, Pluginstring ?? string.Empty, ProgramCode)
            {
                HasSetup = HasSetup,
                Info = Info,
                Description = Description,
                DownloadLink = DownloadLink

            };
            // New pairs go into the clone's own list, so editing either list leaves the other
            // unchanged.
            foreach (var setting in SettingTypes)
            {
                pluginContainer.SettingTypes.Add(new KeyValuePair<SettingsType, string>(setting.Key, setting.Value));
            }
            return pluginContainer;

        }

        public void UpdateSettings(List<FensaRexSettingDatabasePluginSetting> settings)
        {
            foreach (var setting in settings)
            {
                // Parses the byte's text as an enum number. For example, DataType 3 gives "3" and
                // then (SettingsType)3, while a null DataType gives an empty string and Enum.Parse
                // throws.
                var settingsType = (SettingsType)Enum.Parse(typeof(SettingsType), setting.DataType.ToString());

                // Only types that are already declared get updated, and any others are ignored.
                // HasSetup is still set for any non-empty input, and the replaced pair moves to
                // the end of the list.
                if (SettingTypes.Any(t => t.Key == settingsType))
                {
                    var kvp = SettingTypes.First(t => t.Key == settingsType);
                    SettingTypes.Remove(kvp);
                    var keyValuePair = new KeyValuePair<SettingsType, string>(settingsType, setting.Data?.ToString() ?? string.Empty);
                    SettingTypes.Add(keyValuePair);
                }
                HasSetup = true;
            }
        }
    }
}

/*
 * Maps a numeric program code to a plugin kind using fixed ranges above 60000. Codes outside every
 * range give Ukendt.
 */
namespace IMelroRen
{
    public class ProgramCodeToInterface
    {
        public static PluginTypes TranslateToType(int programCode)
        {
            // Examples: 60150 gives UiPlugin, 60250 gives CommonPlugin, 60350 and 60450 give
            // AutoPlugin, 60550 gives UiPlugin and 65150 gives AutoPlugin. Codes up to 60099,
            // 60600 through 65099, and 65199 (the last range stops just before it) all give
            // Ukendt.
            if (programCode > 60000)
            {
                if (programCode >= 60100 && programCode < 60200)
                    return PluginTypes.UiPlugin;
                else if (programCode >= 60200 && programCode < 60300)
                    return PluginTypes.CommonPlugin;
                else if (programCode >= 60300 && programCode < 60400)
                    return PluginTypes.AutoPlugin;
                else if (programCode >= 60400 && programCode < 60500)
                    return PluginTypes.AutoPlugin;
                else if (programCode >= 60500 && programCode < 60600)
                    return PluginTypes.UiPlugin;
                else if (programCode >= 65100 && programCode < 65199)
                    return PluginTypes.AutoPlugin;
            }
            return PluginTypes.Ukendt;
        }
    }

}

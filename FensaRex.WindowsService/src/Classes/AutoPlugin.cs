/*
 * Holds one plugin's program and license codes, names, database details and a list of typed
 * setting strings.
 */
using IMelroRen;
using DataExtensionToolbox;

namespace FensaRex.WindowsService.Classes
{
    public class AutoPlugin
    {
        public AutoPlugin()
        {
            // Data starts as an empty list, so it is non-null after construction until a caller
            // replaces it.
            Data = new TupleList<SettingsType, string>();
        }

        public int ProgramCode { get; set; }
        public int LicenseCode { get; set; }
        public string PluginName { get; set; }
        public string Description { get; set; }
        public string PluginAssemblyName { get; set; }
        public string DbName { get; set; }
        public string DbConnectionString { get; set; }

        public TupleList<SettingsType, string> Data { get; set; }
    }
}

/*
 * Mutable IFInitInfo implementation that carries connection, key, server and target database
 * values into a plugin. LicenseValidation requires ApiKey, ClientKey and ClientSecret to be
 * non-null. Data starts as an empty list of setting pairs.
 */
using DataExtensionToolbox;

namespace IMelroRen
{
    public class InitInfo : IFInitInfo
    {
        public InitInfo()
        {
            Data = new TupleList<SettingsType, string>();
        }
        public string ConnectionString { get; set; }
        public string ApiKey { get; set; }
        public string ClientKey { get; set; }
        public string ClientSecret { get; set; }
        public TupleList<SettingsType, string> Data { get; set; }
        public string ServerUrl { get; set; }
        public string LicenseDatabase { get; set; }
        public string PluginTargetDatabase { get; set; }
        public string CallerData { get; set; }
    }
}

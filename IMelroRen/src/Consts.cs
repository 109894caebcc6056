/*
 * Shared constants used across the service: the server settings file name that SettingsLoader
 * reads and writes, the client settings file name, the application data folder name
 * (ClientSettings repeats the same literal), the service name and fixed key strings.
 */
namespace IMelroRen
{
    public class Consts
    {
        public const string AppdataSettingsFolderName = "FensaRexClient";
        public const string DatabasefileName = "FensaRexSettings.xml";
        public const string SettingsfileName = "FensaRexClientSettings.xml";
        public const string ApiKey = "API_KEY_PLACEHOLDER";
        public const string DaServiceName = "FensaRexServer";
        public const string ServiceApiKey = "SERVICE_API_KEY_PLACEHOLDER";
        public const string ServiceClientKey = "SERVICE_CLIENT_KEY_PLACEHOLDER";
        public const string ServiceClientSecret = "SERVICE_CLIENT_SECRET_PLACEHOLDER";
    }
}

using DataExtensionToolbox;

namespace IMelroRen
{
    /// <summary>
    /// Interface for initieringsinformation fra Hovedprogram til Plugin (System til Plugin)
    /// </summary>
    public interface IFInitInfo
    {
        /// <summary>
        ///     Forbindelsesstreng til database
        /// </summary>
        string ConnectionString { get; set; }

        /// <summary>
        /// API key handed from the host to the plug-in.
        /// </summary>
        string ApiKey { get; set; }

        /// <summary>
        ///     nøglen til Client ved login.
        /// </summary>
        string ClientKey { get; set; }

        /// <summary>
        ///     Nøglen til ClienSecret som står i basen
        /// </summary>
        string ClientSecret { get; set; }

        /// <summary>
        ///     Programmeringsinterfacets datalag
        /// </summary>
        TupleList<SettingsType, string> Data { get; set; }

        /// <summary>
        ///     Den nuværende server eller klienturl
        /// </summary>
        string ServerUrl { get; set; }

        /// <summary>
        ///     Navnet på den Licensedatabase der skal benyttes
        /// </summary>
        string LicenseDatabase { get; set; }

        /// <summary>
        ///     Navnet på den database der plugins skal benytte
        /// </summary>
        string PluginTargetDatabase { get; set; }

        /// <summary>
        ///     Kaldecontekst
        /// </summary>
        string CallerData { get; set; }
    }
}

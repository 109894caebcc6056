/*
 * Checks whether the local machine's network domain name, lower-cased with the invariant culture,
 * matches one fixed domain name.
 */
using System.Globalization;
using System.Net.NetworkInformation;

namespace ActiveDirectoryToolbox
{
    public class AdHelper
    {
        public static bool IsValdafenDomain()
        {
            var properties = IPGlobalProperties.GetIPGlobalProperties();
            return properties.DomainName.ToLower(CultureInfo.InvariantCulture).Equals("ad.valdafen.example");
        }
    }
}

/*
 * Reports whether the machine's DNS domain name, lower-cased with the invariant culture, equals
 * one fixed domain name.
 */
using System.Globalization;
using System.Net.NetworkInformation;

namespace PritaRen
{
    public class AdHelper
    {
        public static bool IsValdafenDomain()
        {
            return IPGlobalProperties.GetIPGlobalProperties()
                .DomainName.ToLower(CultureInfo.InvariantCulture)
                .Equals("ad.valdafen.example");
        }
    }
}

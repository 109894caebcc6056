// Stands in for ModulHandler of the maker's ModuleCaller client, which asks the maker's licence
// server whether a customer holds a licence for a program. No licence server is reachable here, so
// this stand-in always refuses: every answer has IsValid false.
using ModuleCaller.Models;

namespace ModuleCaller
{
    public static class ModulHandler
    {
        public static LicenseResult IsLicenseValid(string apiKey, string clientKey, string clientSecret,
            string debitor, int serviceNr, int programCode, bool useTestServer, string version)
        {
            return new LicenseResult { IsValid = false };
        }
    }
}

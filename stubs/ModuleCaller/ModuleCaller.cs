// Stands in for ModuleCaller of the maker's ModuleCaller client, which fetches from the maker's
// module server the program modules (controllers) a customer may use. No module server is reachable
// here, so this stand-in lists no modules.
using System.Collections.Generic;
using ModuleCaller.Models;

namespace ModuleCaller
{
    public static class ModuleCaller
    {
        public static List<ControllerInfoItem> GetTechControllerInfo(string appCode, string moduleType, string licenseKey, string debitor)
        {
            return new List<ControllerInfoItem>();
        }
    }
}

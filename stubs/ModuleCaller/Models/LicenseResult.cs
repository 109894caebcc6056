// Stands in for the licence answer of the maker's ModuleCaller client (ModulHandler.IsLicenseValid).
namespace ModuleCaller.Models
{
    public class LicenseResult
    {
        public bool IsValid { get; set; }
    }
}

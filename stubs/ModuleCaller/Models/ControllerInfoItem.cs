// Stands in for ControllerInfoItem of the maker's ModuleCaller client: one program module listed by
// the module server (ModuleCaller.GetTechControllerInfo).
namespace ModuleCaller.Models
{
    public class ControllerInfoItem
    {
        public int ProgramCode { get; set; }
        public string Version { get; set; }
        /// <summary>Where the module's assembly is fetched from (the service's Server/InstallPlugin).</summary>
        public string DownloadLink { get; set; }
    }
}

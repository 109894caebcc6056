/*
 * Provides two GET health endpoints: a fixed Pong reply, and the entry assembly's version prefixed
 * with Ver., or just Ver. when there is no entry assembly.
 */
using System.Reflection;
using System.Web.Http;

namespace FensaRex.WindowsService.Controllers
{
    public class PingController : ApiController
    {
        [HttpGet]
        [Route("Ping")]
        public string Ping()
        {
            return "Pong";
        }

        [HttpGet]
        [Route("Version")]
        public string Version()
        {
            string assemblyVersion = Assembly.GetEntryAssembly()?.GetName().Version.ToString();
            return "Ver." + assemblyVersion;
        }
    }
}

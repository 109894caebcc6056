// Stands in for System.Web.Http.SelfHost.HttpSelfHostConfiguration (package Microsoft.AspNet.WebApi.SelfHost,
// not served here): the Web API configuration of a self-hosted server and the address it listens at.
namespace System.Web.Http.SelfHost
{
    public class HttpSelfHostConfiguration : HttpConfiguration
    {
        public HttpSelfHostConfiguration(string baseAddress) : base(new HttpRouteCollection(new Uri(baseAddress).AbsolutePath))
        {
            BaseAddress = new Uri(baseAddress);
        }

        public Uri BaseAddress { get; }
    }
}

// Stands in for System.Web.Http.SelfHost.HttpSelfHostServer (package Microsoft.AspNet.WebApi.SelfHost,
// not served here): listens with System.Net.HttpListener at the configuration's base address and hands
// each request to Web API's HttpServer, writing its response back.
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace System.Web.Http.SelfHost
{
    /// <summary>
    /// OpenAsync must run before any request is served: it starts the listener and then a loop on a
    /// pooled task, which hands each request to its own task and ends once the listener stops. A
    /// request that fails while being handled is answered with 500 and an empty body. Request
    /// bodies are streamed in with no size limit. Web API's self-host instead refuses, by default,
    /// any message larger than MaxReceivedMessageSize, which is 64 KB.
    /// </summary>
    public class HttpSelfHostServer : HttpServer
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Uri _baseAddress;

        public HttpSelfHostServer(HttpSelfHostConfiguration configuration) : base(configuration)
        {
            _baseAddress = configuration.BaseAddress;
        }

        public Task OpenAsync()
        {
            var prefix = _baseAddress.GetLeftPart(UriPartial.Path);
            _listener.Prefixes.Add(prefix.EndsWith("/") ? prefix : prefix + "/");
            _listener.Start();
            Task.Run(Listen);
            return Task.FromResult(true);
        }

        public Task CloseAsync()
        {
            if (_listener.IsListening)
                _listener.Stop();
            return Task.FromResult(true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _listener.Close();
            base.Dispose(disposing);
        }

        private async Task Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception) when (!_listener.IsListening)
                {
                    return;
                }
                catch (HttpListenerException)
                {
                    continue;
                }
                _ = Task.Run(() => Handle(context));
            }
        }

        private async Task Handle(HttpListenerContext context)
        {
            try
            {
                var request = new HttpRequestMessage(new HttpMethod(context.Request.HttpMethod), context.Request.Url);
                if (context.Request.HasEntityBody)
                    request.Content = new StreamContent(context.Request.InputStream);
                foreach (var name in context.Request.Headers.AllKeys)
                {
                    var values = context.Request.Headers.GetValues(name);
                    if (!request.Headers.TryAddWithoutValidation(name, values))
                        request.Content?.Headers.TryAddWithoutValidation(name, values);
                }

                using (var response = await SendAsync(request, CancellationToken.None))
                {
                    context.Response.StatusCode = (int)response.StatusCode;
                    foreach (var header in response.Headers.Where(h => h.Key != "Transfer-Encoding"))
                        context.Response.Headers[header.Key] = string.Join(", ", header.Value);
                    var body = response.Content == null ? new byte[0] : await response.Content.ReadAsByteArrayAsync();
                    if (response.Content?.Headers.ContentType != null)
                        context.Response.ContentType = response.Content.Headers.ContentType.ToString();
                    context.Response.ContentLength64 = body.Length;
                    await context.Response.OutputStream.WriteAsync(body, 0, body.Length);
                }
            }
            catch (Exception)
            {
                context.Response.StatusCode = (int)HttpStatusCode.InternalServerError;
            }
            finally
            {
                context.Response.Close();
            }
        }
    }
}

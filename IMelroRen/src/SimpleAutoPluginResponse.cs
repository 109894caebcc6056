/*
 * Minimal IFAutoPluginResponse. Code starts at 0 and Message is empty, and PluginResponse has no
 * setter, so it is always null.
 */
namespace IMelroRen
{
    public class SimpleAutoPluginResponse : IFAutoPluginResponse
    {
        public int Code { get; set; } = 0;
        public string Message { get; set; } = string.Empty;
        public object PluginResponse { get; } = null;
    }
}

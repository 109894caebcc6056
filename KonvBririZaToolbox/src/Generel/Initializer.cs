using System.Text;

namespace KonvBririZaToolbox.Generel
{
    /// <summary>
    /// Makes the code-page encodings (Windows-1252 for the archive strings) available.
    /// </summary>
    public static class Initializer
    {
        public static void RegisterEncoding()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }
    }
}

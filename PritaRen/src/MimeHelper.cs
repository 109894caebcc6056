/*
 * Maps a file name to a MIME type by its extension, using ASP.NET Core's extension table.
 */
using Microsoft.AspNetCore.StaticFiles;

namespace PritaRen
{
    public static class MimeHelper 
	{
        public static string GetMimeTypeFromFilename(string filnavn)
        {
            const string DEFAULT_MIMETYPE = "text/richtext";
            var provider = new FileExtensionContentTypeProvider();
            // An unknown extension, or a name without one, falls back to "text/richtext".
            if (!provider.TryGetContentType(filnavn, out string mimeType) || string.IsNullOrWhiteSpace(mimeType))
            {
                mimeType = DEFAULT_MIMETYPE;
            }

            return mimeType;
        }
    }
}

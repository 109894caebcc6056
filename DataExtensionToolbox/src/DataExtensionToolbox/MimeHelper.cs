/*
 * Maps a file name's extension to a MIME type with ASP.NET Core's built-in table, falling back to
 * text/richtext for unknown extensions.
 */
using Microsoft.AspNetCore.StaticFiles;

namespace DataExtensionToolbox
{
    public static class MimeHelper
    {
        public static string GetMimeTypeFromFilename(string filnavn)
        {
            var provider = new FileExtensionContentTypeProvider();
            if (!provider.TryGetContentType(filnavn, out var contentType) || string.IsNullOrWhiteSpace(contentType))
                contentType = "text/richtext";

            return contentType;
        }
    }
}

/*
 * Marker attribute with no members; the C# compiler recognises it by its full name.
 */
namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : System.Attribute
    {

    }
}

/*
 * Records nullability annotations in metadata for the C# compiler to read. Each byte describes one
 * type position, and the single-byte constructor applies one value to all positions.
 */
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(
        AttributeTargets.Class | AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.GenericParameter | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.ReturnValue,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        public readonly byte[] NullableFlags;

        public NullableAttribute(byte p)
        {
            NullableFlags = new[] { p };
        }

        public NullableAttribute(byte[] p)
        {
            NullableFlags = p;
        }
    }
}

/*
 * Sets a default nullability byte for a type or method, used for members that carry no
 * NullableAttribute of their own.
 */
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(
        AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Struct | AttributeTargets.Delegate | AttributeTargets.Interface,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed class NullableContextAttribute : Attribute
    {
        public readonly byte Flag;

        public NullableContextAttribute(byte p)
        {
            Flag = p;
        }
    }
}

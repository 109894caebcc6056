using System;

namespace PritaRen
{
    /// <summary>
    /// A display text for an enum value, read back with GetStringValue.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class StringValueAttribute : Attribute
    {
        public StringValueAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }

    public static class StringValueExtensions
    {
        /// <summary>
        /// The StringValue text of the enum value, or null when the value has none.
        /// </summary>
        public static string GetStringValue(this Enum value)
        {
            return value.GetType().GetField(value.ToString())?.GetAttribute<StringValueAttribute>()?.Value;
        }
    }
}

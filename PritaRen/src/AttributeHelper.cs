/*
 * Reflection helpers that read attributes from members and turn a value into display text, using
 * the value's DisplayAttribute and, when that attribute names a resource type, a localized string.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace PritaRen
{
    public static class AttributeHelper
    {
        /// <summary>
        /// Returns the attribute, or null when the property is null or does not carry that
        /// attribute type.
        /// </summary>
        public static TAttribute GetAttribute<TAttribute>(this PropertyInfo propertyInfo) where TAttribute : Attribute
        {
            var attribute = (propertyInfo?.GetCustomAttribute(typeof(TAttribute))) as TAttribute;

            if (attribute == null)
            {
                attribute = default(TAttribute);
            }

            return attribute;
        }

        public static TAttribute GetAttribute<TAttribute>(this MemberInfo memberInfo) where TAttribute : Attribute
        {
            var attribute = (memberInfo?.GetCustomAttribute(typeof(TAttribute))) as TAttribute;

            if (attribute == null)
            {
                attribute = default(TAttribute);
            }

            return attribute;
        }

        /// <summary>
        /// For an enum value, the member field named by ToString() is checked for a
        /// DisplayAttribute. For example, Color.Red marked [Display(Name = "Rød")] gives "Rød", and
        /// Red without the attribute gives "Red". Other values use a field or property named Name,
        /// and fall back to their type name. The value must not be null, because GetType is called
        /// on it.
        /// </summary>
        public static string GetDisplayValue<T>(this T value)
        {
            var type = value.GetType();
            MemberInfo member = ((MemberInfo)type.GetField(value.ToString()) ?? type.GetField("Name")) ?? type.GetProperty("Name");
            var attributes = member?.GetCustomAttributes(typeof(DisplayAttribute), false) as DisplayAttribute[];

            if (attributes != null && attributes.Any())
            {
                // Without a ResourceType the attribute's Name is the text itself. With one, Name
                // is a resource key.
                return attributes[0].ResourceType == null
                    ? attributes[0].Name
                    : LookupResource(attributes[0].ResourceType, attributes[0].Name);
            }

            if (value is Enum)
            {
                return value.ToString();
            }

            return value.GetType().Name ?? value.ToString() ?? string.Empty;
        }

        /// <summary>
        /// Uses the first static property of type ResourceManager found on the resource type and
        /// looks up the key. When the key is missing or no such property exists, it returns the key
        /// itself.
        /// </summary>
        private static string LookupResource(IReflect resourceManagerProvider, string resourceKey)
        {
            foreach (PropertyInfo staticProperty in resourceManagerProvider.GetProperties(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static))
            {
                if (staticProperty.PropertyType == typeof(ResourceManager))
                {
                    return ((ResourceManager) staticProperty.GetValue(null, null)).GetString(resourceKey) ?? resourceKey;
                }
            }

            return resourceKey;
        }
    }
}

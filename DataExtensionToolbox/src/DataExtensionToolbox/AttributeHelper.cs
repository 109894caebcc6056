/*
 * Reflection helpers that fetch one attribute from a member or turn a value into display text.
 * GetDisplayValue takes the first DisplayAttribute on a matching field or property. If that
 * attribute names a resource type, LookupResource uses that type's static ResourceManager to
 * translate the name.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Resources;

// ReSharper disable once CheckNamespace
namespace DataExtensionToolbox
{
    public static class AttributeHelper
    {
        /// <summary>
        /// Returns null instead of throwing when the attribute is missing.
        /// </summary>
        public static TAttribute GetAttribute<TAttribute>(this PropertyInfo propertyInfo)
            where TAttribute : Attribute => propertyInfo.GetCustomAttribute(typeof(TAttribute)) is
            TAttribute attr ? attr : null;

        public static TAttribute GetAttribute<TAttribute>(this MemberInfo memberInfo)
            where TAttribute : Attribute =>
            memberInfo.GetCustomAttribute(typeof(TAttribute)) is TAttribute attr ? attr : null;

        public static string GetDisplayValue<T>(this T value)
        {
            var type = value.GetType();
            // An enum's ToString is its member name, so Color.Red finds field Red; other values
            // try a field or property called Name.
            var memInfo = type.GetField(value.ToString()) ??
                          type.GetField("Name") ??
                          (MemberInfo) type.GetProperty("Name");
            var displayAttributes = memInfo?.GetCustomAttributes(typeof(DisplayAttribute), false) as DisplayAttribute[];
            if (displayAttributes != null && displayAttributes.Any())
                return displayAttributes[0].ResourceType != null
                    ? LookupResource(displayAttributes[0].ResourceType, displayAttributes[0].Name)
                    : displayAttributes[0].Name;

            // Without a DisplayAttribute, enums give their member name and other values their
            // type's short name.
            if (value is Enum)
            {
                return value.ToString();
            }
            
            // ReSharper disable once RedundantNameQualifier
            return value.GetType().Name ?? value.ToString() ?? string.Empty;
        }

        private static string LookupResource(IReflect resourceManagerProvider, string resourceKey)
        {
            foreach (var staticProperty in resourceManagerProvider.GetProperties(BindingFlags.Public |
                                                                                 BindingFlags.NonPublic |
                                                                                 BindingFlags.Static))
            {
                // Only the first ResourceManager property is used; with none, or no string for the
                // key, the key itself comes back.
                if (staticProperty.PropertyType == typeof(ResourceManager))
                {
                    var resourceManager = (ResourceManager) staticProperty.GetValue(null, null);
                    return resourceManager.GetString(resourceKey) ?? resourceKey;
                }
            }

            return resourceKey;
        }

    }
}

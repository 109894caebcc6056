/*
 * Helpers for DevExpress CustomDisplayText events that build an editor's display text from the
 * properties of its current value. One overload reads the listed members by reflection and fills
 * positional placeholders. The other serializes the value with Json.NET and replaces named
 * placeholders. A null value leaves the display text unchanged.
 */
using System.Collections.Generic;
using System.Linq;

using DevExpress.XtraEditors.Controls;

using Newtonsoft.Json.Linq;

namespace FennoTra
{
    public static class LookupEditHelper
    {
        public static void CustomDisplayText(object sender, CustomDisplayTextEventArgs e, string format, params System.Reflection.MemberInfo[] members)
        {
            dynamic dynamicEntity = e.Value;

            List<dynamic> replacements = new List<dynamic>();

            if (dynamicEntity != null)
            {
                // Properties are matched by name on the value's runtime type. A missing property
                // yields null, so a format like "{0} - {1}" with members Code and Name can give
                // "A1 - Alpha" or "A1 - ".
                var values = members.Select(memberInfo =>
                    {
                        System.Reflection.PropertyInfo property = (dynamicEntity.GetType().GetProperties() as IEnumerable<System.Reflection.PropertyInfo> ?? System.Array.Empty<System.Reflection.PropertyInfo>())
                            .FirstOrDefault(p => p.Name == memberInfo.Name);

                        if (property == null)
                        {
                            return null;
                        }

                        return property.GetValue(dynamicEntity);
                    });

                replacements.AddRange(values);

                e.DisplayText = string.Format(format, replacements.ToArray());
            }
        }

        public static void CustomDisplayText(object sender, CustomDisplayTextEventArgs e, string format)
        {
            dynamic dynamicEntity = e.Value;

            if (dynamicEntity != null)
            {
                e.DisplayText = format;
                // Each "{Key}" is replaced by its property's text. A null property value removes
                // the placeholder, and a placeholder with no matching key stays as written.
                foreach (KeyValuePair<string, object> property in GetPropertyKeysForDynamic(dynamicEntity))
                {
                    e.DisplayText = e.DisplayText.Replace("{" + property.Key + "}", property.Value?.ToString());
                }
            }
        }

        public static IDictionary<string, dynamic> GetPropertyKeysForDynamic(dynamic dynamicObject)
        {
            // The cast requires the value to serialize to a JSON object, and the keys are its JSON
            // property names.
            return ((JObject)JToken.FromObject(dynamicObject)).ToObject<Dictionary<string, dynamic>>();
        }
    }
}

/*
 * Reads display text attached to enum members through reflection. GetDescription returns the text
 * of the first DescriptionAttribute on the member's field, or null when there is none.
 * GetCustomValue looks up a keyed value in the first CustomAttriAttribute and falls back to
 * GetDescription when the attribute, its list or the key is missing.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace SysaTro.Module.Wms.Infrastructure
{
    public static class EnumExtension
    {
        public static string GetDescription(this Enum value)
        {
            if (value != null)
            {
                var type = value.GetType();
                // Enum.GetName returns null for a value that matches no named member, such as a
                // number cast into the enum, and GetField then throws on that null name.
                var name = Enum.GetName(type, value);
                var field = type.GetField(name);
                var descriptions = Attribute.GetCustomAttributes(field, typeof(DescriptionAttribute)).Cast<DescriptionAttribute>().ToArray();
                if (descriptions.Length > 0)
                {
                    return descriptions[0].Description;
                }
            }

            return null;
        }

        public static string GetCustomValue(this Enum value, string key= "DescriptionEN")
        {
            if (value != null)
            {
                var type = value.GetType();
                var name = Enum.GetName(type, value);
                var field = type.GetField(name);
                var customAttrs = Attribute.GetCustomAttributes(field, typeof(CustomAttriAttribute)).Cast<CustomAttriAttribute>().ToArray();
                if (customAttrs.Length > 0)
                {
                    // Takes the first pair whose Key equals key by exact, case-sensitive
                    // comparison; a null Values list or no match yields null here.
                    var valueInner = customAttrs[0].Values?.FirstOrDefault(x => x.Key == key)?.Value;
                    return valueInner??value.GetDescription();
                }
                else
                return value.GetDescription();

            }
            return null;
        }
    }
}

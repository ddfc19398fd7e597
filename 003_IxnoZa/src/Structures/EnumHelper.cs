/*
 * Turns an enum value into a localized display string by looking up a resource named after the
 * enum type and the member name, joined by an underscore, optionally for a given culture. A
 * missing resource or any exception gives an empty string instead of an exception.
 */
using System;
using System.Text;
using IxnoZa.Properties;
using System.Globalization;

namespace IxnoZa.Structures
{
    public class EnumHelper
    {
        public static string GetLocalizedEnumName(Type enumType, int value)
        {
            try
            {
                // int.MinValue counts as "no value" and maps to an empty string before any lookup.
                if (value == int.MinValue)
                {
                    return string.Empty;
                }
                return Resources.ResourceManager.GetString(enumType.Name + "_" + Enum.GetName(enumType, value)) ?? string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }

        public static string GetLocalizedEnumName(Type enumType, int value, CultureInfo culture)
        {
            try
            {
                if (value == int.MinValue)
                {
                    return string.Empty;
                }
                return Resources.ResourceManager.GetString(enumType.Name + "_" + Enum.GetName(enumType, value), culture) ?? string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}

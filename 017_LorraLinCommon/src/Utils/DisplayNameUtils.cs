/*
 * Reads the DisplayName attribute text for a public instance property. Each overload returns null
 * when the object, property or attribute is missing.
 */
using System;
using System.Reflection;
using System.ComponentModel;


namespace LorraLin.Common.Utils
{
    public class DisplayNameUtils
    {
        public static string GetDisplayName(object obj, string propertyName)
        {
            if (obj == null)
                return null;
            return GetDisplayName(obj.GetType(), propertyName);
        }

        public static string GetDisplayName(Type type, string propertyName)
        {
            // Lookup is by exact name among public instance members. An ambiguous name makes
            // GetProperty throw AmbiguousMatchException.
            PropertyInfo propertyInfo = type.GetProperty(propertyName);
            if (propertyInfo == null)
                return null;
            return GetDisplayName(propertyInfo);
        }

        public static string GetDisplayName(PropertyInfo property)
        {
            // Attributes inherited from base declarations count too, and only the first one found
            // is used.
            object[] customAttributes = property.GetCustomAttributes(typeof(DisplayNameAttribute), true);
            if (customAttributes.Length == 0)
                return null;
            return (customAttributes[0] as DisplayNameAttribute).DisplayName;
        }
    }
}

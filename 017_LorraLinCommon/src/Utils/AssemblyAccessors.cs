using System;
using System.IO;
using System.Reflection;

namespace LorraLin.Common.Utils
{
    public static class AssemblyAccessors
    {
        public static String AssemblyTitle
        {
            get
            {
                // Only the first AssemblyTitleAttribute is used, and one whose title is empty
                // counts as absent and drops to the file-name fallback below.
                object[] customAttributes = Assembly.GetEntryAssembly().GetCustomAttributes(typeof (AssemblyTitleAttribute), false);
                if (customAttributes.Length > 0)
                {
                    var assemblyTitleAttribute = (AssemblyTitleAttribute) customAttributes[0];
                    if (assemblyTitleAttribute.Title != "")
                    {
                        return assemblyTitleAttribute.Title;
                    }
                }
                // The fallback reads the executing assembly, which is the one holding this class
                // and not the entry assembly, and strips the directory and extension from its
                // CodeBase URI, so a code base ending in Tool.dll yields Tool.
                return Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
            }
        }

        public static String AssemblyInformationalVersion
        {
            get
            {
                // An empty informational version is treated like a missing attribute.
                object[] customAttributes = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyInformationalVersionAttribute), false);
                if (customAttributes.Length > 0)
                {
                    var assemblyInformationalVersionAttribute = (AssemblyInformationalVersionAttribute)customAttributes[0];
                    if (assemblyInformationalVersionAttribute.InformationalVersion != "")
                    {
                        return assemblyInformationalVersionAttribute.InformationalVersion;
                    }
                }
                // Falls back to the numeric version string from AssemblyVersion.
                return AssemblyVersion;
            }
        }

        public static String AssemblyVersion
        {
            get
            {
                // Version.ToString prints only the components that are defined, joined by dots.
                return Assembly.GetEntryAssembly().GetName().Version.ToString();
            }
        }

        public static Int32[] AssemblyVersionArray
        {
            get
            {
                // Fixed at four slots for major, minor, build and revision, so if the version
                // string has fewer parts, the remaining slots stay 0.
                Int32[] value = new Int32[4];

                String[] version = Assembly.GetEntryAssembly().GetName().Version.ToString().Split('.');
                for (int i = 0; i < version.Length; i++)
                {
                    value[i] = Convert.ToInt32(version[i]);
                }

                return value;
            }
        }

        public static String AssemblyDescription
        {
            get
            {
                object[] customAttributes = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                if (customAttributes.Length == 0)
                    return "This computer program is protected by copyright laws and international treaties. Unauthorized reproduction or distribution of this program, or any portion of it, may result in severe civil and criminal penalties, and will prosecuted to the maximum extent possible under the law.";
                return ((AssemblyDescriptionAttribute)customAttributes[0]).Description.Length == 0 ? "This computer program is protected by copyright laws and international treaties. Unauthorized reproduction or distribution of this program, or any portion of it, may result in severe civil and criminal penalties, and will prosecuted to the maximum extent possible under the law." : ((AssemblyDescriptionAttribute)customAttributes[0]).Description;
            }
        }

        public static String AssemblyProduct
        {
            get
            {
                object[] customAttributes = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                return customAttributes.Length == 0 ? "" : ((AssemblyProductAttribute)customAttributes[0]).Product;
            }
        }

        public static String AssemblyCopyright
        {
            get
            {
                object[] customAttributes = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                return customAttributes.Length == 0 ? "" : ((AssemblyCopyrightAttribute)customAttributes[0]).Copyright;
            }
        }

        public static String AssemblyCompany
        {
            get
            {
                object[] customAttributes = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                return customAttributes.Length == 0 ? "" : ((AssemblyCompanyAttribute)customAttributes[0]).Company;
            }
        }
    }
}

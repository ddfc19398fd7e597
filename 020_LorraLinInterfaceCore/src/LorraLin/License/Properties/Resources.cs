/*
 * Exposes the assembly's embedded license-dialog resources as static, strongly typed properties.
 * Each property looks up one key through a single shared ResourceManager, using whatever culture
 * is assigned to Culture. Strings come back through GetString and images through GetObject cast to
 * Bitmap. Validator reads these properties to build the titles, messages and format strings it
 * passes to its events and to its result form. A renamed or removed key therefore surfaces only at
 * run time, when that property is read.
 */
namespace LorraLin.License.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class Resources {
        
        /// <summary>
        /// Stays null until ResourceManager is first read, and is reused after that.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Stays null until Culture is set. Every lookup passes this value, and a null culture
        /// makes the ResourceManager use the current thread's UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;


        /// <summary>
        /// Internal, so outside code cannot create an instance; every useful member is static.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }


        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            // The first call builds the manager for the base name below from this assembly, and
            // later calls return the stored one. The base name must match the embedded .resources
            // name, or lookups throw MissingManifestResourceException.
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorraLin.License.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            // All properties in this class share this one field, so setting it changes every later
            // lookup.
            set {
                resourceCulture = value;
            }
        }
        
        public static string ActionClose {
            get {
                // GetString returns null rather than throwing when the key is absent.
                return ResourceManager.GetString("ActionClose", resourceCulture);
            }
        }
        
        public static string ActionOk {
            get {
                return ResourceManager.GetString("ActionOk", resourceCulture);
            }
        }
        
        public static string ApplicationNotRecognized {
            get {
                return ResourceManager.GetString("ApplicationNotRecognized", resourceCulture);
            }
        }
        
        public static global::System.Drawing.Bitmap button_ok {
            get {
                // The cast throws InvalidCastException if the entry stored under this key is not a
                // Bitmap.
                object obj = ResourceManager.GetObject("button_ok", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap close {
            get {
                object obj = ResourceManager.GetObject("close", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string DefaultLicenseInfoTarget {
            get {
                return ResourceManager.GetString("DefaultLicenseInfoTarget", resourceCulture);
            }
        }
        
        /// <summary>
        /// Used as a format string. Validator passes one argument, the application name, to form
        /// its dialog titles.
        /// </summary>
        public static string ErrorValidatingLicenseFor {
            get {
                return ResourceManager.GetString("ErrorValidatingLicenseFor", resourceCulture);
            }
        }
        
        public static string InvalidClient {
            get {
                return ResourceManager.GetString("InvalidClient", resourceCulture);
            }
        }
        
        public static string InvalidDataItemDate {
            get {
                return ResourceManager.GetString("InvalidDataItemDate", resourceCulture);
            }
        }
        
        /// <summary>
        /// Used as a format string. Validator passes two arguments: the received data time and the
        /// current time.
        /// </summary>
        public static string InvalidDataItemDateExtended {
            get {
                return ResourceManager.GetString("InvalidDataItemDateExtended", resourceCulture);
            }
        }
        
        public static string InvalidFileSignature {
            get {
                return ResourceManager.GetString("InvalidFileSignature", resourceCulture);
            }
        }
        
        public static global::System.Drawing.Bitmap keys {
            get {
                object obj = ResourceManager.GetObject("keys", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Used as a format string. Validator passes one argument, its LicenseInfoTarget value.
        /// </summary>
        public static string LicenseExpired {
            get {
                return ResourceManager.GetString("LicenseExpired", resourceCulture);
            }
        }
        
        public static string LicenseFileNotFound {
            get {
                return ResourceManager.GetString("LicenseFileNotFound", resourceCulture);
            }
        }
        
        public static string LicenseInfo {
            get {
                return ResourceManager.GetString("LicenseInfo", resourceCulture);
            }
        }
        
        public static string LicenseInfoAndMachineDetails {
            get {
                return ResourceManager.GetString("LicenseInfoAndMachineDetails", resourceCulture);
            }
        }
        
        public static string LicenseInfoTarget {
            get {
                return ResourceManager.GetString("LicenseInfoTarget", resourceCulture);
            }
        }
        
        public static string LicenseIsAboutToExpire {
            get {
                return ResourceManager.GetString("LicenseIsAboutToExpire", resourceCulture);
            }
        }
        
        /// <summary>
        /// Used as a format string. Validator passes three arguments: whole days left, the
        /// formatted last date and LicenseInfoTarget.
        /// </summary>
        public static string LicenseWillExpireIn {
            get {
                return ResourceManager.GetString("LicenseWillExpireIn", resourceCulture);
            }
        }
        
        public static string MachineNotRecognized {
            get {
                return ResourceManager.GetString("MachineNotRecognized", resourceCulture);
            }
        }
        
        public static string RootNodeNotFound {
            get {
                return ResourceManager.GetString("RootNodeNotFound", resourceCulture);
            }
        }
        
        public static string SendDataBelowToSupport {
            get {
                return ResourceManager.GetString("SendDataBelowToSupport", resourceCulture);
            }
        }

        public static string UnexpectedError {
            get {
                return ResourceManager.GetString("UnexpectedError", resourceCulture);
            }
        }
    }
}

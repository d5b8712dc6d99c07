/*
 * Exposes the core UI images kept in the embedded resource PrilaDex.UI.Resources.CoreImageResource
 * as static Bitmap properties. Every property goes through one shared ResourceManager, made on the
 * first read of ResourceManager, and passes the culture held in Culture to each lookup. Setting
 * Culture therefore changes the resource set searched by every later property read, while leaving
 * images already returned as they are. Each property differs only in the fixed key it asks for.
 */
namespace PrilaDex.UI.Resources {
    
    
    /// <summary>
    ///   Strongly-typed resource class of the core UI images (embedded resource PrilaDex.UI.Resources.CoreImageResource).
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class CoreImageResource {
        
        /// <summary>
        /// Stays null until the ResourceManager getter first runs, then holds the one manager that
        /// every property read uses.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Passed to every lookup; while it is null, ResourceManager searches with the current
        /// thread's UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Internal, so code outside this assembly cannot create an instance and uses the static
        /// members only.
        /// </summary>
        internal CoreImageResource() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                // No lock is taken, so two threads reading at once may each build a manager; the
                // one assigned last is kept, and both read the same embedded resources.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the manifest name of the embedded resources in this
                    // assembly; a mismatch shows up as MissingManifestResourceException at the
                    // first lookup, not here.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PrilaDex.UI.Resources.CoreImageResource", typeof(CoreImageResource).Assembly);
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
            // Affects only lookups made after the assignment, for all properties of this class.
            set {
                resourceCulture = value;
            }
        }

        public static global::System.Drawing.Bitmap Automation_16 {
            get {
                // GetObject returns null when no searched resource set holds the key, so the cast
                // passes null on to the caller; an entry that is present but not a Bitmap makes
                // the cast throw InvalidCastException.
                object obj = ResourceManager.GetObject("Automation_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        public static global::System.Drawing.Bitmap Automation_24 {
            get {
                object obj = ResourceManager.GetObject("Automation_24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        public static global::System.Drawing.Bitmap Customer_16 {
            get {
                object obj = ResourceManager.GetObject("Customer_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        public static global::System.Drawing.Bitmap Customer_24 {
            get {
                object obj = ResourceManager.GetObject("Customer_24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        public static global::System.Drawing.Bitmap Documents_16 {
            get {
                object obj = ResourceManager.GetObject("Documents_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        public static global::System.Drawing.Bitmap Documents_24 {
            get {
                object obj = ResourceManager.GetObject("Documents_24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Keys are matched exactly as written, so a renamed entry in the resources only fails
        /// here, at run time, by returning null.
        /// </summary>
        public static global::System.Drawing.Bitmap Error_16 {
            get {
                object obj = ResourceManager.GetObject("Error_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        public static global::System.Drawing.Bitmap Error_64 {
            get {
                object obj = ResourceManager.GetObject("Error_64", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        public static global::System.Drawing.Bitmap Home_16 {
            get {
                object obj = ResourceManager.GetObject("Home_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        public static global::System.Drawing.Bitmap Home_24 {
            get {
                object obj = ResourceManager.GetObject("Home_24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        public static global::System.Drawing.Bitmap Info_16 {
            get {
                object obj = ResourceManager.GetObject("Info_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        public static global::System.Drawing.Bitmap Info_64 {
            get {
                object obj = ResourceManager.GetObject("Info_64", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        public static global::System.Drawing.Bitmap Settings_16 {
            get {
                object obj = ResourceManager.GetObject("Settings_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        public static global::System.Drawing.Bitmap Settings_24 {
            get {
                object obj = ResourceManager.GetObject("Settings_24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        public static global::System.Drawing.Bitmap Warning_64 {
            get {
                object obj = ResourceManager.GetObject("Warning_64", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Lookups are case sensitive by default, so this lower-case key must match the entry's
        /// casing exactly.
        /// </summary>
        public static global::System.Drawing.Bitmap nominal_record_16 {
            get {
                object obj = ResourceManager.GetObject("nominal_record_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Like every other property, each read performs a new lookup through the shared manager
        /// and keeps nothing in this class.
        /// </summary>
        public static global::System.Drawing.Bitmap nominal_record_24 {
            get {
                object obj = ResourceManager.GetObject("nominal_record_24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    }
}

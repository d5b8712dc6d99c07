/*
 * Gives access to the embedded text resource PrilaDex.UI.Resources.CoreTextResource through one
 * lazily made ResourceManager and a settable Culture. No typed text properties are declared, so
 * callers read entries through ResourceManager themselves and must pass Culture to their own
 * lookups.
 */
namespace PrilaDex.UI.Resources {
    
    
    /// <summary>
    ///   Strongly-typed resource class of the core UI texts (embedded resource PrilaDex.UI.Resources.CoreTextResource).
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class CoreTextResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal CoreTextResource() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Built on first read without a lock; concurrent first reads may build two
                // managers, and the one assigned last is kept.
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PrilaDex.UI.Resources.CoreTextResource", typeof(CoreTextResource).Assembly);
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
            set {
                // Stored only; since no lookup in this class uses it, callers must hand it to
                // ResourceManager themselves.
                resourceCulture = value;
            }
        }
    }
}

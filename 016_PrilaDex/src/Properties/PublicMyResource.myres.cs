/*
 * Holds one user-scoped string setting on a single shared settings object built on
 * ApplicationSettingsBase; callers reach it through Default and read or write it by the key
 * "NetworkAuthenticationUser" in the base indexer.
 */
namespace PrilaDex.Properties {
    
    
    /// <summary>
    /// Enables storage of and access to application settings such as user settings.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0")]
    public sealed class GateWay : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized wraps the instance for thread-safe access, and every caller shares this one
        /// object.
        /// </summary>
        private static GateWay defaultInstance = ((GateWay)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new GateWay())));
        
        public static GateWay Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Until a value is assigned, the getter returns the empty default; the indexer key must
        /// match the property name.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string NetworkAuthenticationUser {
            get {
                return ((string)(this["NetworkAuthenticationUser"]));
            }
            set {
                this["NetworkAuthenticationUser"] = value;
            }
        }
    }
}

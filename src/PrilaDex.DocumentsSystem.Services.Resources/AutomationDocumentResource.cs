/*
 * Gives typed access to the automation task texts of documents. A ResourceManager is built lazily
 * for the embedded resource, and each string property looks up its key through it, using the
 * optional Culture override.
 */
namespace PrilaDex.DocumentsSystem.Services.Resources
{
    /// <summary>
    /// Strongly typed resource class of the automation task texts of documents (AutomationDocumentResource.resx), in the same form as the part's other resource classes.
    /// </summary>
    internal class AutomationDocumentResource
    {
        /// <summary>
        /// Built on the first read of ResourceManager and kept for later reads.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Null until Culture is set; with null, GetString falls back to the current UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal AutomationDocumentResource()
        {
        }

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The base name must match the embedded resource's full name, or string lookups
                // throw MissingManifestResourceException.
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("PrilaDex.DocumentsSystem.Services.Resources.AutomationDocumentResource", typeof(AutomationDocumentResource).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            // A value set here applies to every string read afterwards through this class.
            set { resourceCulture = value; }
        }

        /// <summary>
        /// Looked up on every read, so the text follows the culture in force at that moment; a key
        /// absent from the resource gives null.
        /// </summary>
        internal static string EndDocExe
        {
            get { return ResourceManager.GetString("EndDocExe", resourceCulture); }
        }

        internal static string SendDocNameType
        {
            get { return ResourceManager.GetString("SendDocNameType", resourceCulture); }
        }

        internal static string SendSignNameType
        {
            get { return ResourceManager.GetString("SendSignNameType", resourceCulture); }
        }

        internal static string SignDocNameType
        {
            get { return ResourceManager.GetString("SignDocNameType", resourceCulture); }
        }

        internal static string StartSendDocExe
        {
            get { return ResourceManager.GetString("StartSendDocExe", resourceCulture); }
        }

        internal static string StartSendSignDocExe
        {
            get { return ResourceManager.GetString("StartSendSignDocExe", resourceCulture); }
        }

        internal static string StartSignDocExe
        {
            get { return ResourceManager.GetString("StartSignDocExe", resourceCulture); }
        }
    }
}

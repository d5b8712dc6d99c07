/*
 * Gives the documents system's localized texts as static string properties read from the embedded
 * resource PrilaDex.DocumentsSystem.EdsTextResource. ResourceManager builds one manager on first
 * use and caches it in a static field. Each text property calls that manager's GetString with the
 * property's own key and the shared Culture, so setting Culture once changes every later lookup.
 */
namespace PrilaDex.DocumentsSystem
{
    /// <summary>
    /// Strongly typed resource class of the documents system texts (EdsTextResource.resx), in the same form as the part's other resource classes.
    /// </summary>
    internal class EdsTextResource
    {
        /// <summary>
        /// Null until ResourceManager is first read; after that, the one manager that every lookup
        /// shares.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Culture given to every lookup; while it stays null, ResourceManager uses the calling
        /// thread's current UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        /// Internal constructor; all members are static, so no instance is needed to read a text.
        /// </summary>
        internal EdsTextResource()
        {
        }

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // Creates the manager only on first use; the base name must match the embedded
                // resource's manifest name in this assembly, or lookups throw a missing-resource
                // exception.
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("PrilaDex.DocumentsSystem.EdsTextResource", typeof(EdsTextResource).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            // The field is static, so a value set here affects all callers, not just the one that
            // sets it.
            set { resourceCulture = value; }
        }

        internal static string Automation
        {
            // Looks the text up on every read, with nothing cached here; a key absent from the
            // resource for that culture and its fallbacks gives null.
            get { return ResourceManager.GetString("Automation", resourceCulture); }
        }

        internal static string ConfirmAgreementConfirm
        {
            get { return ResourceManager.GetString("ConfirmAgreementConfirm", resourceCulture); }
        }

        internal static string ConfirmAgreementDelete
        {
            get { return ResourceManager.GetString("ConfirmAgreementDelete", resourceCulture); }
        }

        internal static string ConfirmAgreementUnconfirm
        {
            get { return ResourceManager.GetString("ConfirmAgreementUnconfirm", resourceCulture); }
        }

        /// <summary>
        /// Plural keys such as ConfirmAgreementsConfirm sit beside the singular ones as separate
        /// texts and are looked up the same way.
        /// </summary>
        internal static string ConfirmAgreementsConfirm
        {
            get { return ResourceManager.GetString("ConfirmAgreementsConfirm", resourceCulture); }
        }

        internal static string ConfirmAgreementsDelete
        {
            get { return ResourceManager.GetString("ConfirmAgreementsDelete", resourceCulture); }
        }

        internal static string ConfirmAgreementsUnconfirm
        {
            get { return ResourceManager.GetString("ConfirmAgreementsUnconfirm", resourceCulture); }
        }

        internal static string ConfirmUserBlock
        {
            get { return ResourceManager.GetString("ConfirmUserBlock", resourceCulture); }
        }

        internal static string ConfirmUserDelete
        {
            get { return ResourceManager.GetString("ConfirmUserDelete", resourceCulture); }
        }

        internal static string ConfirmUserUnblock
        {
            get { return ResourceManager.GetString("ConfirmUserUnblock", resourceCulture); }
        }

        internal static string ConfirmUsersBlock
        {
            get { return ResourceManager.GetString("ConfirmUsersBlock", resourceCulture); }
        }

        internal static string ConfirmUsersDelete
        {
            get { return ResourceManager.GetString("ConfirmUsersDelete", resourceCulture); }
        }

        internal static string ConfirmUsersUnblock
        {
            get { return ResourceManager.GetString("ConfirmUsersUnblock", resourceCulture); }
        }

        internal static string Homepage
        {
            get { return ResourceManager.GetString("Homepage", resourceCulture); }
        }

        internal static string Settings
        {
            get { return ResourceManager.GetString("Settings", resourceCulture); }
        }

        internal static string TemplateAddingNew
        {
            get { return ResourceManager.GetString("TemplateAddingNew", resourceCulture); }
        }

        internal static string TemplateDeleting
        {
            get { return ResourceManager.GetString("TemplateDeleting", resourceCulture); }
        }

        internal static string Templates
        {
            get { return ResourceManager.GetString("Templates", resourceCulture); }
        }

        internal static string UserAddSignature
        {
            get { return ResourceManager.GetString("UserAddSignature", resourceCulture); }
        }

        internal static string UserDataChanged
        {
            get { return ResourceManager.GetString("UserDataChanged", resourceCulture); }
        }

        internal static string Users
        {
            // Adding a text means adding its key to the resource file and a property like these
            // whose string matches that key exactly, since lookups go by the string.
            get { return ResourceManager.GetString("Users", resourceCulture); }
        }
    }
}

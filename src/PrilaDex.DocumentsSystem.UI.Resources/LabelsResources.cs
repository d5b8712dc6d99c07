/*
 * Gives typed access to five UserPanel label strings held in this assembly's LabelsResources
 * resources. Every getter goes through one lazily created ResourceManager and the shared Culture.
 */
namespace PrilaDex.DocumentsSystem.UI.Resources
{
    /// <summary>
    /// Strongly typed resource class of the documents system UI labels (LabelsResources.resx), in the same
    /// form as the part's other resource classes.
    /// </summary>
    internal class LabelsResources
    {
        /// <summary>
        /// Created on the first use of ResourceManager and reused afterwards.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Null until Culture is set; GetString with a null culture looks up the current UI
        /// culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal LabelsResources()
        {
        }

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("PrilaDex.DocumentsSystem.UI.Resources.LabelsResources", typeof(LabelsResources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string UserPanel_UserHasBeenModified
        {
            // Returns null when the key is absent from the resources found for the culture.
            get { return ResourceManager.GetString("UserPanel_UserHasBeenModified", resourceCulture); }
        }

        internal static string UserPanel_UnsavedChangesDialog
        {
            get { return ResourceManager.GetString("UserPanel_UnsavedChangesDialog", resourceCulture); }
        }

        internal static string UserPanel_UserDetailsTab
        {
            get { return ResourceManager.GetString("UserPanel_UserDetailsTab", resourceCulture); }
        }

        internal static string UserPanel_SignaturesTab
        {
            get { return ResourceManager.GetString("UserPanel_SignaturesTab", resourceCulture); }
        }

        internal static string UserPanel_RightsTab
        {
            get { return ResourceManager.GetString("UserPanel_RightsTab", resourceCulture); }
        }
    }
}

/*
 * Gives typed access to three document-system strings (two filter names and a save-changes prompt)
 * held in this assembly's DocumentsSystemResources resources, through one lazily created
 * ResourceManager.
 */
namespace PrilaDex.DocumentsSystem.UI.temp.documentssystem
{
    /// <summary>
    /// Strongly typed resource class of the documents system UI texts (DocumentsSystemResources.resx), in the same form
    /// as the part's other resource classes.
    /// </summary>
    internal class DocumentsSystemResources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Set through Culture to override the lookup culture for all three strings; null means the
        /// current UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal DocumentsSystemResources()
        {
        }

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("PrilaDex.DocumentsSystem.UI.temp.documentssystem.DocumentsSystemResources", typeof(DocumentsSystemResources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string FilterAllName
        {
            get { return ResourceManager.GetString("FilterAllName", resourceCulture); }
        }

        internal static string FilterLastXDaysName
        {
            get { return ResourceManager.GetString("FilterLastXDaysName", resourceCulture); }
        }

        internal static string SaveDocumentChanges
        {
            get { return ResourceManager.GetString("SaveDocumentChanges", resourceCulture); }
        }
    }
}

/*
 * Gives the controls the texts of the embedded InternalResources resource through a
 * ResourceManager created on first use. Strings are looked up in Culture, and a null Culture means
 * the current thread's UI culture.
 */
namespace PrilaDex.DocumentsSystem.UI.Controls
{
    /// <summary>
    /// Strongly typed resource class of the documents system controls' texts (InternalResources.resx), in the same
    /// form as the part's other resource classes.
    /// </summary>
    internal class InternalResources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal InternalResources()
        {
        }

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // Created on first access for the resource embedded in this assembly under that
                // full name, then reused.
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("PrilaDex.DocumentsSystem.UI.Controls.InternalResources", typeof(InternalResources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string ValidateDateStart
        {
            // GetString returns null if the name is found in no culture.
            get { return ResourceManager.GetString("ValidateDateStart", resourceCulture); }
        }
    }
}

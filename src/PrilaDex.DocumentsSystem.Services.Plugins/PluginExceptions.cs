namespace PrilaDex.DocumentsSystem.Services.Plugins
{
    /// <summary>
    /// Strongly typed resource class of the plugin messages (the Plugins folder's PluginExceptions.resx),
    /// in the same form as the part's other resource classes.
    /// </summary>
    internal class PluginExceptions
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal PluginExceptions()
        {
        }

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("PrilaDex.DocumentsSystem.Services.Plugins.PluginExceptions", typeof(PluginExceptions).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>Argument is null or empty.</summary>
        internal static string NullOrEmptyArgument
        {
            get { return ResourceManager.GetString("NullOrEmptyArgument", resourceCulture); }
        }

        /// <summary>Dimension {0} used by classification definition {1} was not found.</summary>
        internal static string DimensionNotFound
        {
            get { return ResourceManager.GetString("DimensionNotFound", resourceCulture); }
        }

        /// <summary>Document type {0} was not found.</summary>
        internal static string DocumentTypeNotFound
        {
            get { return ResourceManager.GetString("DocumentTypeNotFound", resourceCulture); }
        }
    }
}

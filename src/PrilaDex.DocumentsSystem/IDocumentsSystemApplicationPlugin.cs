namespace PrilaDex.DocumentsSystem
{
    /// <summary>
    /// The application-line plugin of a program that hosts the documents system (005 DocumentsSystemApplicationPlugin):
    /// what the line allows (plugin search, electronic documents only, sending to the tax office, visualisation only)
    /// and the client identifier it uses with the document exchange portal.
    /// </summary>
    public interface IDocumentsSystemApplicationPlugin
    {
        bool AllowDocumentsPluginSearch { get; }
        bool AllowElectronicDocumentsOnly { get; }
        bool AllowTaxOfficeSend { get; }
        bool AllowVisualisationOnly { get; }
        string BetweenCompaniesClientIdentifier { get; }
    }

    /// <summary>
    /// What opening a database does with documents-system plugins that are missing or older in it.
    /// </summary>
    public enum DocumentsSystemApplicationPluginDatabaseOpenBehaviour
    {
        /// <summary>Asks the user which plugins to install or upgrade.</summary>
        Ask,
        /// <summary>Shows the list of plugins to install or upgrade.</summary>
        ShowForm,
        /// <summary>Installs and upgrades all without asking.</summary>
        Silent,
        /// <summary>Tells the user and goes on without them.</summary>
        NotifyAndIgnore
    }
}

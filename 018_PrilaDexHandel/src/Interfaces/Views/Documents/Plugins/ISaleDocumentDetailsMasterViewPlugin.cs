/*
 * Declares one hook that hands a plugin the sale document details view it works on.
 */
namespace PrilaDex.Handel.Interfaces.Views.Documents.Plugins
{
    public interface ISaleDocumentDetailsMasterViewPlugin
    {
        void Initialize(ISaleDocumentDetailsMasterView view);
    }
}

/*
 * Declares one hook that hands a plugin the inventory document view it works on.
 */
namespace PrilaDex.Handel.Interfaces.Views.Documents.Plugins
{
    public interface IInventoryDocumentsMasterViewPlugin
    {
        void Initialize(IInventoryDocumentMasterView view);
    }
}

/*
 * Document-part plugin for inventory documents, identified by a settable unique key name.
 */
using PrilaDex.Handel.Interfaces.DTO.InventoryDocuments;

namespace PrilaDex.Handel.Interfaces.ViewModels.Documents.Plugins
{
    public interface IInventoryDocumentViewModelPlugin : IDocumentPartViewModel<IInventoryDocumentDTO>
    {
        string PluginUniqueKeyName { get; set; }
    }
}

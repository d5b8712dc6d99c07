/*
 * Document-part plugin for sale documents, identified by a settable unique key name.
 */
using PrilaDex.Handel.Interfaces.DTO.Sale;

namespace PrilaDex.Handel.Interfaces.ViewModels.Documents.Plugins
{
    public interface ISaleDocumentViewModelPlugin : IDocumentPartViewModel<ISaleDocumentDTO>
    {
        string PluginUniqueKeyName { get; set; }
    }
}

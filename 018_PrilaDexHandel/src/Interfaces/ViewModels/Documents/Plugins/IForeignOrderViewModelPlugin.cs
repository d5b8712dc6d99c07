/*
 * Document-part plugin for foreign orders, identified by a settable unique key name.
 */
using PrilaDex.Handel.Interfaces.DTO.Orders;

namespace PrilaDex.Handel.Interfaces.ViewModels.Documents.Plugins
{
    public interface IForeignOrderViewModelPlugin : IDocumentPartViewModel<IForeignOrderDTO>
    {
        string PluginUniqueKeyName { get; set; }
    }
}

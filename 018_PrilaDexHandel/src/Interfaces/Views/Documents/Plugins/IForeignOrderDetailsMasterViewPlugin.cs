/*
 * Declares one hook that hands a plugin the foreign order details view it works on.
 */
namespace PrilaDex.Handel.Interfaces.Views.Documents.Plugins
{
    public interface IForeignOrderDetailsMasterViewPlugin
    {
        void Initialize(IForeignOrderDetailsMasterView view);
    }
}

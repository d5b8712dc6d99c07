using PrilaDex.Common.Application.ViewModels.CardIndex;

namespace PrilaDex.App.Interfaces.DTO
{
    /// <summary>
    /// A card index that several forms step through, each registered as a navigation client.
    /// </summary>
    public interface IListNavigationServer
    {
        void RegisterListNavigationClient(IListNavigationClient client);

        void UnregisterListNavigationClient(IListNavigationClient client);

        void UnregisterListNavigationAllClients();

        int ChangePosition(int id, ListViewMove move, IListNavigationClient client);
    }
}

using PrilaDex.App.Interfaces.DTO;
using PrilaDex.Common.Application.ViewModels.CardIndex;

namespace PrilaDex.App.Interfaces.Lists
{
    /// <summary>
    /// A card index that a form steps through: it moves from a row to the first, previous, next or
    /// last visible one and tells where a row stands.
    /// </summary>
    public interface IListServer
    {
        IListServerProxy ListServerProxy { get; set; }

        int ChangePosition(int id, ListViewMove move);

        CardIndexPosition CurrentPositionType(int id);
    }
}

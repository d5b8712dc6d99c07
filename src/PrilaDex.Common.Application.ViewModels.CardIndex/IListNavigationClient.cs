using PrilaDex.App.Interfaces.DTO;

namespace PrilaDex.Common.Application.ViewModels.CardIndex
{
    /// <summary>
    /// A form that steps through the rows of a list (previous/next) through the list's
    /// <see cref="ListNavigationServer"/>. When the list was still loading as the client asked for a
    /// row, the list tells it the row's id once the load ends.
    /// </summary>
    public interface IListNavigationClient
    {
        /// <summary>The list the client steps through; set to null when the list lets its clients go.</summary>
        IListNavigationServer ListNavigationServer { get; set; }

        /// <summary>The rows shown by the list changed: the client updates its previous/next buttons.</summary>
        void ResetNavigationButtons();

        void MoveCardIndexPositionCompleted(int id);
    }
}

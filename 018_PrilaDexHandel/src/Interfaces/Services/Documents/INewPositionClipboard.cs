/*
 * Extends a new position with the unit of measure, description and optional quantity copied from
 * the clipboard, which one method sets together.
 */
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    public interface INewPositionClipboard : INewPosition
    {
        string CopiedUnitOfMeassure { get; set; }
        string CopiedDescription { get; set; }
        decimal? Quantity { get; set; }

        void SetFromINewPositionAndClipboard(INewPosition pos, string description, string unitOfMeassure, decimal? quantity);
    }
}

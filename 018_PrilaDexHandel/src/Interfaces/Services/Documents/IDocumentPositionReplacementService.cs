/*
 * Declares moving a document position, guarded by CanExecute. Move takes the current position and
 * index and returns an int. CanExecute also weighs edit mode and position count.
 */
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using PrilaDex.Handel.Interfaces.Metadata.DTO;

    public interface IDocumentPositionReplacementService
    {
        int Move(BaseDocument doc, ReplaceDocumentPosition pos, BasePositionLight currentPosition, int currentIndex);

        bool CanExecute(BaseDocument doc, BasePositionLight currentPos, bool isInEditMode, int positionsCount);
    }
}

/*
 * Declares opening positions dimensions for a document id and base type, either modally with a
 * lockObject flag or modelessly without one.
 */
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.Interfaces.Views
{
    public interface IPositionsDimensionsViewer
    {
        void OpenModalPositionsDimensions(int id, DocumentBaseTypeEnum documentType, bool lockObject);

        void OpenModlessPositionsDimensions(int id, DocumentBaseTypeEnum documentType);
    }
}

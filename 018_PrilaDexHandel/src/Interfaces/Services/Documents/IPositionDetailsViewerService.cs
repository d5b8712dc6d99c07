/*
 * Opens a position details viewer for a document, optionally in edit mode, and returns an
 * operation result.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    public interface IPositionDetailsViewerService
    {
        OperationResult ShowPositionDetailsViewer(ExecuteOperationArgs operationArgs, bool editMode,
            BaseDocument doc);
    }
}

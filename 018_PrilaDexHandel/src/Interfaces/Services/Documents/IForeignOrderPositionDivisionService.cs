/*
 * Declares division of foreign order positions. A ForeignOrderPositionDivisionRequest is built
 * from a division document or from a foreign order document. That request is then used to check
 * the advance invoice division and to update it.
 */
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using PrilaDex.Common.Metadata.API.DTO;
    using PrilaDex.Handel.Interfaces.Metadata.DTO;

    public interface IForeignOrderPositionDivisionService
    {
        ForeignOrderPositionDivisionRequest CreateRequest(ForeignOrderPositionDivision doc, ExecuteOperationArgs operationArgs);

        ForeignOrderPositionDivisionRequest CreateRequest(ForeignOrderDocument doc, ExecuteOperationArgs operationArgs);

        bool CheckAdvanceInvoiceDivision(ForeignOrderPositionDivisionRequest request);

        void UpdateAdvanceInvoiceDivision(ForeignOrderPositionDivisionRequest request);
    }
}

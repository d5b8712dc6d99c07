/*
 * Sets a product on a BaseDocument from a bar code, taking operation arguments and returning an
 * OperationResult.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.BusinessLayer;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Metadata.Repositories
{
    public interface IBarCodeService
    {
        OperationResult
            SetProductByBarCode(BaseDocument doc, ExecuteOperationArgs args);

    }
}

/*
 * Sets a service-export property from a document base type and a product id.
 */
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    public interface IPositionServiceExportService
    {

        bool SetServiceExportProperty(short docBaseType, int productId);
    }
}

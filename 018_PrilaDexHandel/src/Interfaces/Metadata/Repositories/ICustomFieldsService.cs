using System.Linq;

namespace PrilaDex.Handel.Interfaces.Metadata.Repositories
{
    /// <summary>
    /// Copies custom field values between documents.
    /// </summary>
    public interface ICustomFieldsService
    {
        /// <summary>
        /// Method for copying custom fields from ForeignOrder to SaleDocumenƒt
        /// </summary>
        /// <param name="foreignOrderID">int for ForeignOrderID</param>
        /// <param name="saleDocumentID">int for SaleDocumentID</param>
        void CopyCustomFieldsFromForeignOrderToSaleDocument(int foreignOrderID, int saleDocumentID);
    }
}

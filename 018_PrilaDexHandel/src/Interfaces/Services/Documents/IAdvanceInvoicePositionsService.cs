/*
 * Declares how advance invoice sale positions are filled from foreign order positions. Related
 * order positions are first fetched by order id, or for a sale document's dropdown. One of three
 * overloads then copies the data into a SalePosition.
 */
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using System.Collections.Generic;
    using PrilaDex.Handel.Interfaces.DTO.Positions;
    using PrilaDex.Handel.Interfaces.Metadata.DTO;

    public interface IAdvanceInvoicePositionsService
    {
        IList<ReleatedForeignOrderPositionDto> GetRelatedForeignOrderPositions(int foreignOrderDocumentId);

        IList<RelatedForeignOrderPosition> GetRelatedForeignOrderPositionsForDropdown(SaleDocument doc);

        /// <summary>
        /// This overload takes an order id. maxDocValue and maxDocValuePLN are nullable maximums in
        /// document currency and in PLN.
        /// </summary>
        void FillAdvanceInvoicePositionWithForeignOrderPositionData(int foreignOrderDocumentId, SalePosition salePosition, decimal? maxDocValue, decimal? maxDocValuePLN);

        /// <summary>
        /// This overload takes an already fetched position DTO and also the corrected sale
        /// position.
        /// </summary>
        void FillAdvanceInvoicePositionWithForeignOrderPositionData(SalePosition salePosition, ReleatedForeignOrderPositionDto foreignOrderPosition, decimal? maxDocValue, decimal? maxDocValuePLN, SalePositionLight correctedSalePosition);

        void FillAdvanceInvoicePositionWithForeignOrderPositionData(SalePosition salePosition, ForeignOrderPosition foreignOrderPosition);
    }
}

/*
 * Declares reads of sale positions as SalePositionDTO: one by position id, several by a list of
 * position ids, or all positions of one sale document.
 */
using PrilaDex.Handel.BusinessLayer.DTO;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Repositories.Sales
{
    public interface ISalePositionRepository
    {
        SalePositionDTO GetSalePositionById(int orderPositionId);
        IEnumerable<SalePositionDTO> GetSalePositionsById(IEnumerable<int> orderPositionIds);
        IEnumerable<SalePositionDTO> GetSalePositionsByDocumentId(int saleDocumentId);
    }
}

/*
 * Declares basic storage for agriculture promotion fund records: lookup by id or shortcut,
 * listing, saving and deleting by id.
 */
using PrilaDex.Handel.Core.Interfaces.DTO.Products;
using System.Collections.Generic;

namespace PrilaDex.Handel.Core.Interfaces.Repositories.Products
{
    public interface IAgriculturePromotionFundRepository
    {
        AgriculturePromotionFund GetById(int id);
        AgriculturePromotionFund GetByShortcut(string shortcut);
        List<AgriculturePromotionFund> GetAll();
        void Save(AgriculturePromotionFund agriculturePromotionFund);
        void Delete(int id);
    }
}

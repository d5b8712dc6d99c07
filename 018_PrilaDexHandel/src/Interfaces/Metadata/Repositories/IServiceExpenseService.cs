/*
 * Handles service expense and base price for sale positions. Most operations come in pairs, one
 * for SaleBasePosition and one for SaleBasePositionLight. The Should... predicates decide whether
 * to apply or update an expense or a base price. The Initialize, Update and UpdateBasePriceIfEmpty
 * methods act on a position together with its document.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using Product = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product;

namespace PrilaDex.Handel.Interfaces.Metadata.Repositories
{
    public interface IServiceExpenseService
    {
        /// <summary>
        /// Takes a field path, so the answer can depend on which field of the position changed.
        /// </summary>
        bool ShouldUpdateServiceExpense(SaleBasePosition pos, string fieldPath);

        bool ShouldApplyExpense(SaleBasePosition pos);

        bool ShouldApplyExpense(SaleBasePositionLight pos);

        void UpdateServiceExpense(SaleBasePosition pos, SaleBaseDocument doc);

        void UpdateServiceExpense(SaleBasePositionLight pos, SaleBaseDocument doc);

        bool IsServicePosition(Product product);

        void InitializeServiceExpense(SaleBasePosition pos, SaleBaseDocument doc);

        void InitializeServiceExpense(SaleBasePositionLight pos, SaleBaseDocument doc);

        bool ShouldUpdateBasePriceIfEmpty(ExecuteEventOperationParams eventParams, SaleBasePosition position);

        void UpdateBasePriceIfEmpty(SaleBaseDocument document, SaleBasePosition position);

        void UpdateBasePriceIfEmpty(SaleBaseDocument document, SaleBasePositionLight position);
    }
}

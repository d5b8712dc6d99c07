/*
 * Exposes all product bar codes and looks them up by id or by bar code value.
 */
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Metadata.Repositories
{
    public interface IProductBarCodeRepository
    {
        IEnumerable<ProductBarCode> BarCodes { get; }

        IEnumerable<ProductBarCode> GetById(int id);

        /// <summary>
        /// Returns a nullable int, so a caller must handle the case where no value comes back.
        /// </summary>
        int? GetProductIdByBarCodeValue(string value);

        ProductBarCode GetBarCodeDataByBarCodeValue(string barCodeValue);
    }
}

/*
 * Answers product checks: references in documents, barcode and shortcut clashes with other
 * products, and unit use. It also looks up parents and gives currency exchange values.
 */
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Repositories
{
    public interface IProductTradeDataRepository
    {     
        bool IsProductReferencedInDocuments(int productId);
        bool IsProductBarCodeUsed(string productBarcode, int productId);
        /// <summary>
        /// exchange is optional and defaults to 0.
        /// </summary>
        double ExchangeValue(string currency, DateTime date, double exchange = 0);
        List<DbResult<int,string>> ParentsSet(int productId);
        bool IsProductShortcutDuplicated(int productId, string productShortcut);
        bool IsProductUomReferencedInDocuments(int productId, string unit);
    }
}

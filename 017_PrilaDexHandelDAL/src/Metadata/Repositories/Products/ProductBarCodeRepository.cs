/*
 * Reads product bar code rows from the metadata context. Each member asks the factory for a new
 * context, runs one query and materializes the result before the using block disposes the context.
 * Callers therefore get in-memory objects rather than deferred queries.
 */
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.Dal.Metadata.Repositories.Products
{
    /// <summary>
    /// ProductBarCodeRepository
    /// </summary>
    public class ProductBarCodeRepository : IProductBarCodeRepository
    {
        /// <summary>
        /// This is a factory, not a context. Every call creates and disposes its own short-lived
        /// context, so the repository keeps no connection open between calls.
        /// </summary>
        private readonly IMetadataTradeDbContextFactory metadataTradeDbContext;

        /// <summary>
        /// ProductBarCodeRepository
        /// </summary>
        /// <param name="metadataTradeDbContext"></param>
        public ProductBarCodeRepository(IMetadataTradeDbContextFactory metadataTradeDbContext)
        {
            this.metadataTradeDbContext = metadataTradeDbContext;
        }

        /// <summary>
        /// Wszystkie kody kreskowe
        /// </summary>
        public IEnumerable<ProductBarCode> BarCodes
        {
            get
            {
                using (var context = metadataTradeDbContext.Create())
                {
                    // Loads the whole table on every read of the property. AsNoTracking keeps the
                    // context from tracking entities that are thrown away with it. ToList has to
                    // run before the context is disposed.
                    return context.ProductBarCodes.AsNoTracking().ToList();
                }
            }
        }

        /// <inheritdoc/>
        public IEnumerable<ProductBarCode> GetById(int id)
        {
            using (var context = metadataTradeDbContext.Create())
            {
                // Compares id with ProductId, so this returns every bar code of one product. An
                // unknown id gives an empty list, not null.
                return context.ProductBarCodes.AsNoTracking().Where(b => b.ProductId == id).ToList();
            }
        }

        /// <summary>
        /// Pobiera id towaru na podstawie kodu kreskowego
        /// </summary>
        /// <param name="value">Kod kreskowy</param>
        /// <returns>Identyfikator towaru</returns>
        public int? GetProductIdByBarCodeValue(string value)
        {
            using (var context = metadataTradeDbContext.Create())
            {
                // There is no ordering, so if several rows share the same value, the database
                // decides which one comes back. No match gives null through the null-conditional
                // below.
                var productBarCode = context.ProductBarCodes.FirstOrDefault(b => b.BarCodeValue == value);
                return productBarCode?.ProductId;
            }
        }

        /// <summary>
        /// Pobiera rekord z korespondującą dopasowaną wartością kodu kreskowego
        /// </summary>
        /// <param name="barCodeValue"></param>
        /// <returns></returns>
        public ProductBarCode GetBarCodeDataByBarCodeValue(string barCodeValue)
        {
            using (var context = metadataTradeDbContext.Create())
            {
                // Returns the entity itself, or null when nothing matches. Unlike the other
                // queries here it does not use AsNoTracking, so the entity is loaded with change
                // tracking by a context that is disposed right afterwards.
                return context.ProductBarCodes.FirstOrDefault(b => b.BarCodeValue == barCodeValue);
            }
        }
    }
}

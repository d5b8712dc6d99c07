/*
 * Pairs a non-generic product list query with descriptions of its columns.
 */
using PrilaDex.App.Interfaces.DynamicDataAccess;
using System.Linq;

namespace PrilaDex.Handel.Core.Interfaces.Sources.Products
{
    public interface IProductsListQueryableSource
    {
        IQueryable Query { get; }

        IColumnDynamicPropertyData[] ColumnDescriptions { get; }
    }
}

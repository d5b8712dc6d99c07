using System.Linq;
using PrilaDex.App.Interfaces.DynamicDataAccess;

namespace Contacts.Interfaces.Sources
{
    /// <summary>
    /// Rows of the classic offers list with the columns of its grid, narrowed to the offers that hold
    /// the article set by id and/or code.
    /// </summary>
    public interface IOffersListQueryableSource
    {
        IQueryable Query { get; }

        IColumnDynamicPropertyData[] ColumnDescriptions { get; }

        int? ArticleId { get; set; }

        string ArticleCode { get; set; }
    }
}

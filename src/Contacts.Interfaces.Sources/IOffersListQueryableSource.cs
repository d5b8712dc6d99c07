using System.Linq;
using PrilaDex.App.Interfaces.DynamicDataAccess;

namespace Contacts.Interfaces.Sources
{
    /// <summary>
    /// Rows of the classic offers list with the columns of its grid.
    /// </summary>
    public interface IOffersListQueryableSource
    {
        IQueryable Query { get; }

        IColumnDynamicPropertyData[] ColumnDescriptions { get; }
    }
}

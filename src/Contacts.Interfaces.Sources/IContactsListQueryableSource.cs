using System.Linq;
using PrilaDex.App.Interfaces.DynamicDataAccess;

namespace Contacts.Interfaces.Sources
{
    /// <summary>
    /// Rows of the contacts list with the columns of its grid.
    /// </summary>
    public interface IContactsListQueryableSource
    {
        IQueryable Query { get; }

        IColumnDynamicPropertyData[] ColumnDescriptions { get; }
    }
}

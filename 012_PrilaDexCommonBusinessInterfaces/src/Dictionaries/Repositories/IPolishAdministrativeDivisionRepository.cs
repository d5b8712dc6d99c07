/*
 * Writes administrative division data that is passed in as a DataTable.
 */
using System.Data;

namespace PrilaDex.Common.Business.Interfaces.Dictionaries.Repositories
{
    public interface IPolishAdministrativeDivisionRepository
    {
        void Update(DataTable dataTable);
    }
}

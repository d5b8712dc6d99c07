/*
 * Reads cash registers overall, by id or for a given user; the default lookup returns a nullable
 * id, so callers must handle a user with none.
 */
using System.Collections.Generic;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Core.Interfaces.Repositories.Contractors
{
    public interface ICashRegistryRepository
    {
        List<CashRegistry> GetAll();

        CashRegistry GetRegisterById(int id);

        IList<CashRegistry> GetAllForUser(int userId);

        int? GetDefaultRegistry(int userId);
    }
}

/*
 * Declares a single lookup of a UserTeleContactWithNamesView record by id.
 */
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Interfaces
{
    public interface IUserTeleContactWithNamesRepository
    {
        UserTeleContactWithNamesView GetById(int id);
    }
}

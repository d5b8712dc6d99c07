/*
 * Declares read-only lookup of users with names by id, by login, or as a full list.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces
{
    public interface IUserLoginWithNamesRepository
    {
        UserLoginWithName GetById(int id);
        UserLoginWithName GetByLogin(string login);
        List<UserLoginWithName> GetAll();
    }
}

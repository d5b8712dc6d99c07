/*
 * Looks countries up all at once, or singly by id, name or shortcut; GetAll4Ist is a second list
 * method alongside GetAll.
 */
using System.Collections.Generic;
using PrilaDex.Handel.Core.Interfaces.DTO.Contractors;

namespace PrilaDex.Handel.Core.Interfaces.Repositories.Contractors
{
    public interface ICountryRepository
    {
        List<Country> GetAll();

        Country GetByName(string name);

        Country GetByShortcut(string shortcut);

        List<Country> GetAll4Ist();

        Country GetById(int id);
    }
}

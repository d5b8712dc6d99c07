/*
 * Reads, saves and removes city entities; removal works either from a loaded entity or directly
 * from its integer id.
 */
using System.Collections.Generic;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Core.Interfaces.Repositories.Contractors
{
    public interface ICityRepository
    {
        City GetById(int id);

        List<City> GetAll();

        void Save(City city);

        void Remove(City city);

        void RemoveByID(int Id);
    }
}

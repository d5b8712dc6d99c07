/*
 * Reads provinces as DTOs, either all of them as a list or one by its integer id.
 */
using System.Collections.Generic;
using PrilaDex.Handel.Core.Interfaces.DTO.Contractors;

namespace PrilaDex.Handel.Core.Interfaces.Repositories.Contractors
{
    public interface IProvinceRepository
    {
        List<Province> GetAll();

        Province GetById(int ID);
    }
}

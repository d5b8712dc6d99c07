using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.Interfaces.Repositories.Contractors
{
    public interface ICountryRepository
    {
        /// <summary>The country of that name, or null when there is none.</summary>
        Country ReadByName(string name);
    }
}

/*
 * Declares lookups that return the business-layer Contractor entity, either by numeric id or by a
 * shortcut string.
 */
namespace PrilaDex.Handel.Interfaces.Services.Contractors
{
    /// <summary>
    /// Serwis obsługujący kontrahentów [DEKO-1632]
    /// </summary>
    public interface IContractorCacheService
    {
        PrilaDex.Handel.BusinessLayer.Entities.Contractor GetContractor(int id);

        PrilaDex.Handel.BusinessLayer.Entities.Contractor GetContractorByShortcut(string shortcut);
    }
}

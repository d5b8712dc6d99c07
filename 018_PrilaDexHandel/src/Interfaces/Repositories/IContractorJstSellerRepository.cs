/*
 * Reads the JstSeller entity; the call takes no id or filter.
 */
using PrilaDex.Handel.Interfaces.DTO;

namespace PrilaDex.Handel.Interfaces.Repositories
{
    public interface IContractorJstSellerRepository
    {
        JstSellerEntity GetJstSeller();
    }
}

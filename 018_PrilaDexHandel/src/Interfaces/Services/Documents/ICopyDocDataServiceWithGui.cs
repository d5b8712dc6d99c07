/*
 * Declares one call that copies the offers with the given ids.
 */
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using System.Collections.Generic;

    public interface ICopyDocDataServiceWithGui
    {
        void CopyOffers(IList<int> offerIds);
    }
}

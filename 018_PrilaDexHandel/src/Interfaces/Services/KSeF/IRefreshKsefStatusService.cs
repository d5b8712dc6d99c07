/*
 * Refreshes the KSeF status for every document id in the given list.
 */
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Services.KSeF
{
    public interface IRefreshKsefStatusService
    {
        void RefreshKsefStatus(List<int> documentIds);
    }
}

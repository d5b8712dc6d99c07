/*
 * Returns the release information entries for one position id.
 */
using System.Collections.Generic;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Release;

namespace PrilaDex.Handel.Interfaces.Metadata.Repositories
{
    public interface IReleaseRepository
    {
        IList<ReleaseInfo> GetReleaseInfos(int positionId);
    }
}

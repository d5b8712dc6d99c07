/*
 * Reads release information rows for a document position. Each call uses a fresh metadata context,
 * which is disposed once the results are copied into a list.
 */
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Release;
using System.Linq;
using System.Collections.Generic;

namespace PrilaDex.Handel.Dal.Metadata.Repositories.Release
{
    /// <summary>
    /// ReleaseRepository
    /// </summary>
    public class ReleaseRepository : IReleaseRepository
    {
        private readonly IMetadataTradeDbContextFactory tradeDbContextFactory;

        /// <summary>
        /// ReleaseRepository
        /// </summary>
        /// <param name="tradeDbContextFactory"></param>
        public ReleaseRepository(IMetadataTradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        /// <summary>
        /// GetReleaseInfos
        /// </summary>
        /// <param name="positionId"></param>
        public IList<ReleaseInfo> GetReleaseInfos(int positionId)
        {
            using (var context = tradeDbContextFactory.Create())
            {
                // Returns every ReleaseInfo with the given PositionId, or an empty list when there
                // is none. ToList runs the query before the context is disposed, so the returned
                // list does not depend on it.
                return context.ReleaseInfos.Where(x => x.PositionId == positionId).ToList();
            }
        }
    }
}

// Stand-in for the licence service's list of the company databases that share a multi-company licence
// (a licence server, not here): it refuses, i.e. no database lends its licences, so a company can only
// keep its own licence in the licence switch (ShowChangeLicenceWindow).
using System.Collections.Generic;
using System.Linq;
using PrilaDex.OnlineLicencing.ApplicationLayer.Interfaces;

namespace PrilaDex.OnlineLicencing.ApplicationLayer
{
    /// <summary>The company databases that share one licence, as the licence service knows them: none here.</summary>
    public class MultiCompanyDatabaseList : IMultiCompanyDatabaseList
    {
        public IEnumerable<MultiCompanyDatabaseRecord> GetList() => Enumerable.Empty<MultiCompanyDatabaseRecord>();
    }
}

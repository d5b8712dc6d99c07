using System.Collections.Generic;

namespace PrilaDex.OnlineLicencing.ApplicationLayer.Interfaces
{
    /// <summary>
    /// The company databases that share one licence.
    /// </summary>
    public interface IMultiCompanyDatabaseList
    {
        IEnumerable<MultiCompanyDatabaseRecord> GetList();
    }
}

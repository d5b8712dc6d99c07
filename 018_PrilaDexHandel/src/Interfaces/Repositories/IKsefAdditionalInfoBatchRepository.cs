/*
 * Lists the batch entries that belong to one KSeF additional info record, found by that record's
 * id.
 */
using System.Collections.Generic;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Interfaces.Repositories
{
  public interface IKsefAdditionalInfoBatchRepository
  {
        List<KsefAdditionalInfoBatchEntity> GetAdditionalInfoBatchByKsefAdditionalInfoId(int ksefAdditionalInfoId);
    }
}

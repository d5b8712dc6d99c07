/*
 * Lists the deductions of a KSeF additional info record, returned as settlement entities, the same
 * type used for charges.
 */
using System.Collections.Generic;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Interfaces.Repositories
{
  public interface IKsefAdditionalInfoDeductionRepository
  {
    List<KsefAdditionalInfoSettlementEntity> GetKsefAdditionalInfoDeductionsByKsefAdditionalInfoId(int ksefAdditionalInfoId);
  }
}

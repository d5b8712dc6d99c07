/*
 * Lists the charges of a KSeF additional info record, returned as
 * KsefAdditionalInfoSettlementEntity, the same type used for deductions.
 */
using System.Collections.Generic;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Interfaces.Repositories
{
  public interface IKsefAdditionalInfoChargeRepository
  {
    List<KsefAdditionalInfoSettlementEntity> GetKsefAdditionalInfoChargesByKsefAdditionalInfoId(int ksefAdditionalInfoId);
	}
}

/*
 * Reads the contracts and the orders linked to a KSeF additional info record. Both methods return
 * the same entity type, one for contracts and one for orders.
 */
using System.Collections.Generic;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Interfaces.Repositories
{
  public interface IKsefAdditionalInfoContractAndOrderRepository
  {
    List<KsefAdditionalInfoContractOrderEntity> GetKsefAdditionalInfoContractsByKsefAdditionalInfoId(
      int ksefAdditionalInfoId);

    List<KsefAdditionalInfoContractOrderEntity> GetKsefAdditionalInfoOrderByKsefAdditionalInfoId(int ksefAdditionalInfoId);
  }
}

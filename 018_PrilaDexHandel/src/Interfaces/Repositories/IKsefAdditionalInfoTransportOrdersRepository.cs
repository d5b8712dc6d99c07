/*
 * Lists the transport orders attached to a KSeF additional info record, found by that record's id.
 */
using System.Collections.Generic;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Interfaces.Repositories
{
  public interface IKsefAdditionalInfoTransportOrdersRepository
  {
    List<KsefAdditionalInfoTransportOrdersEntity> GetAdditionalInfoTransportOrdersByKsefAdditionalInfoId(int ksefAdditionalInfoId);
  }
}

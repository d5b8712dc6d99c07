/*
 * Lists the KSeF payment due entries of one document, found by its document id.
 */
using System.Collections.Generic;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Interfaces.Repositories
{
  public interface IKsefAdditionalInfPaymentDueRepository
  {
    List<KsefAdditionalInfoPaymentDueEntity> GetKsefAdditionalInfoPaymentDueByDocumentId(int documentId);
  }
}

/*
 * Reads the payment due rows attached to one document from the KsefAdditionalInfoPaymentDues set
 * of a new trade database context. ToList runs the query before the context is disposed. A
 * document with no rows gives an empty list.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Interfaces.Repositories;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.Dal;


namespace PrilaDex.Handel.Dal.Repositories
{
    public class KsefAdditionalInfPaymentDueRepository : IKsefAdditionalInfPaymentDueRepository
    {
        private readonly ITradeDbContextFactory _tradeDbContextFactory;

        public KsefAdditionalInfPaymentDueRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            _tradeDbContextFactory = tradeDbContextFactory;
        }

        public List<KsefAdditionalInfoPaymentDueEntity> GetKsefAdditionalInfoPaymentDueByDocumentId(int documentId) 
        {
            using (var context = _tradeDbContextFactory.Create())
            {
                return context.KsefAdditionalInfoPaymentDues.Where(x => x.DocumentId == documentId).ToList();
            }
        }
    }
}

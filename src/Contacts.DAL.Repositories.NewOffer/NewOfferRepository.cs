using System.Collections.Generic;
using System.Linq;
using Contacts.Interfaces.Repositories.NewOffer;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Interfaces.Repositories.Offers;

namespace Contacts.DAL.Repositories.NewOffer
{
    /// <summary>
    /// Offer documents: the trade program's HM.OfferDocuments, through its offer documents repository.
    /// </summary>
    public class NewOfferRepository : INewOfferRepository
    {
        private readonly IOfferDocumentsRepository offerDocumentsRepository;
        private readonly ITradeDbContextFactory tradeDbContextFactory;

        public NewOfferRepository(IOfferDocumentsRepository offerDocumentsRepository, ITradeDbContextFactory tradeDbContextFactory)
        {
            this.offerDocumentsRepository = offerDocumentsRepository;
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        public OfferDocument GetById(int offerId)
        {
            return offerDocumentsRepository.GetById(offerId);
        }

        public List<int> GetIdsFor(string sqlFilter)
        {
            // The condition is the card index's own filter of its selected rows; an empty one selects nothing.
            if (string.IsNullOrEmpty(sqlFilter))
                return new List<int>();

            using (var context = tradeDbContextFactory.Create())
                return context.Database.SqlQuery<int>("SELECT [Id] FROM [HM].[OfferDocuments] WHERE " + sqlFilter).ToList();
        }

        public bool Delete(int offerId)
        {
            return offerDocumentsRepository.DeleteById(offerId);
        }
    }
}

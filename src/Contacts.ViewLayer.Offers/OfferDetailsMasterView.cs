using System.Windows.Controls;
using Contacts.BusinessLayer.Model;
using Contacts.Interfaces.ApplicationServices;

namespace Contacts.ViewLayer.Offers
{
    /// <summary>
    /// The classic offer form: the offer it shows or creates.
    /// </summary>
    public class OfferDetailsMasterView : UserControl
    {
        private readonly IOfferApplicationService offerService;

        public OfferDetailsMasterView(IOfferApplicationService offerService)
        {
            this.offerService = offerService;
        }

        public OfferEntity Offer { get; private set; }

        /// <summary>A copy of the offer is made (it is saved as a new offer).</summary>
        public bool IsCopy { get; private set; }

        public bool IsDirty { get; private set; }

        /// <summary>
        /// Shows the offer of the id (a copy of it when copy; with the status given when there is one);
        /// false when there is no such offer.
        /// </summary>
        public bool SetOffer(int offerId, int? offerStatusId = null, bool copy = false)
        {
            Offer = offerService.GetOfferById(offerId);
            if (Offer == null)
                return false;

            if (offerStatusId.HasValue)
                Offer.OfferStatusId = offerStatusId;
            IsCopy = copy;
            if (copy)
                Offer.Id = 0;
            return true;
        }

        public void CreateOfferWithContact(int? contactId)
        {
            Offer = new OfferEntity { ContactId = contactId };
        }

        public void CreateOfferWithContractor(int contractorId)
        {
            Offer = new OfferEntity { ContractorId = contractorId };
        }

        /// <summary>Whether the view may open (it always may).</summary>
        public bool CanOpenView()
        {
            return true;
        }

        public void SetIsDirty(bool isDirty)
        {
            IsDirty = isDirty;
        }
    }
}

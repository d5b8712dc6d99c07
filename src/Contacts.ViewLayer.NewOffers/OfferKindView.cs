using System;
using System.Windows.Controls;
using Contacts.BusinessLayer.Model;
using Contacts.Interfaces.Repositories.NewOffer;

namespace Contacts.ViewLayer.NewOffers
{
    /// <summary>
    /// The dialog of an offer kind: a new kind, or the kind of the id given.
    /// </summary>
    public class OfferKindView : UserControl, IDisposable
    {
        private readonly IOfferKindsRepository offerKindsRepository;

        public OfferKindView(IOfferKindsRepository offerKindsRepository)
        {
            this.offerKindsRepository = offerKindsRepository;
        }

        public OfferKind Kind { get; private set; } = new OfferKind();

        public void InitializeView(int kindId)
        {
            Kind = offerKindsRepository.GetById(kindId) ?? new OfferKind();
        }

        public void Dispose()
        {
            Content = null;
            DataContext = null;
        }
    }
}

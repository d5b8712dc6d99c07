/*
 * Shows a read-only grid of the classic offers of one contractor, reloaded from the offer
 * repository on each SetContractor call.
 */
using System.Linq;
using System.Windows.Controls;
using Contacts.Interfaces.Repositories;
using PrilaDex.Common.Application;

namespace Contacts.ViewLayer.Offers
{
    /// <summary>
    /// The classic offers of a contractor.
    /// </summary>
    public class ContractorOffersView : UserControl
    {
        private readonly IOfferRepository offerRepository;

        public ContractorOffersView(IOfferRepository offerRepository)
        {
            this.offerRepository = offerRepository;
        }

        public int ContractorId { get; private set; }

        public void SetContractor(int contractorId)
        {
            ContractorId = contractorId;
            // ToList reads the offers before the WorkingContext is disposed, so the grid holds
            // loaded rows rather than a query on a closed context.
            using (var workingContext = new WorkingContext())
                Content = new DataGrid
                {
                    IsReadOnly = true,
                    ItemsSource = offerRepository.GetAllOffersIQueryable(workingContext).Where(o => o.ContractorId == contractorId).ToList()
                };
        }
    }
}

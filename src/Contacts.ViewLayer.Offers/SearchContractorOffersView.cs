using System.Windows.Controls;

namespace Contacts.ViewLayer.Offers
{
    /// <summary>
    /// The dialog that filters the offers of a contractor.
    /// </summary>
    public class SearchContractorOffersView : UserControl
    {
        public int ContractorId { get; private set; }

        public void SetContractorId(int contractorId)
        {
            ContractorId = contractorId;
        }
    }
}

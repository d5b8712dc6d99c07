/*
 * Keeps the ids of the offers the print dialog is given.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace Contacts.ViewLayer.Offers.Reports
{
    /// <summary>
    /// The dialog that prints classic offers.
    /// </summary>
    public class PrintOfferView : UserControl
    {
        public List<int> OfferIds { get; private set; } = new List<int>();

        public void SetOfferByIds(IEnumerable<int> offerIds)
        {
            // ToList snapshots the ids, so later changes to the source are not seen.
            OfferIds = offerIds.ToList();
        }
    }
}

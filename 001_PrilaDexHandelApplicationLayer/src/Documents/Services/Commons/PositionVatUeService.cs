/*
 * Decides whether sale positions get the VatUE flag, and writes it onto one position or onto all
 * positions of a document. A position qualifies only when the document passes
 * IsCurrencyDocumentAndNotInvoice, a contractor is set, that contractor's VIES flag is true, and
 * the position is not an element of a product set.
 */
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Subjects.Interfaces.Contractors.Repositories;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class PositionVatUeService : IPositionVatUeService
    {
        public readonly IContractorsRepository contractorsRepository;

        public PositionVatUeService(IContractorsRepository contractorsRepository)
        {
            this.contractorsRepository = contractorsRepository;
        }

        /// <summary>
        /// The checks run cheapest first, so the contractor repository is queried only after the
        /// set-element, contractor and document-type checks have all passed.
        /// </summary>
        public bool ShouldSetVatUe(SaleBaseDocument doc, bool IsElementOfSet = false)
        {
            if(IsElementOfSet)
            {
                return false;
            }

            if (!doc.IsContractorSet())
            {
                return false;
            }

            if (!IsOfDocumentTypeForVatUe(doc))
            {
                return false;
            }

            return contractorsRepository.GetContractor(doc.ContractorId.Value.Value).VIES;
        }

        public void UpdateVatUeInPositions(SaleDocument doc)
        {
            if (doc.DocumentPositions.Count < 1)
            {
                return;
            }

            if (!IsOfDocumentTypeForVatUe(doc))
            {
                return;
            }

            var setVatUe = ShouldSetVatUe(doc);
            string[] props = new string[] { nameof(SalePosition.VatUE), nameof(SalePosition.IsElementOfSet) };
            // The same two-property list is passed to GetItems and SetItems, so only VatUE and
            // IsElementOfSet are read and written back.
            var positions = doc.DocumentPositions.GetItems<SalePositionLight>(props);

            foreach (var position in positions)
            {
                // Example: with a VIES contractor, a set element gets false and a regular position
                // gets true; every position is flagged _Modified even when its value did not
                // change.
                position.VatUE = setVatUe && !position.IsElementOfSet;
                position._Modified = true;
            }

            doc.DocumentPositions.SetItems(positions, props);           
        }

        public void UpdateVatUeInPosition(SaleDocument doc, SalePosition pos)
        {
            // On a document type that does not qualify, pos is left as it was rather than cleared.
            if (IsOfDocumentTypeForVatUe(doc))
            {
                pos.VatUE.Value = ShouldSetVatUe(doc) && !pos.IsElementOfSet.Value;
            }
        }

        private bool IsOfDocumentTypeForVatUe(SaleBaseDocument doc)
        {
            return doc.IsCurrencyDocumentAndNotInvoice();
        }
    }
}

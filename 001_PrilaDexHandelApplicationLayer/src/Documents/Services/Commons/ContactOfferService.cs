/*
 * Opens the card-index edit form for a new sales offer document. The form arguments name the offer
 * table and data, and carry the first document type found for the OfferSales character and the
 * department selected in the current context. A contact and a contractor are added only when they
 * are given.
 */
using System;
using System.Linq;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Services.Offers;
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class ContactOfferService : IContactOfferService
    {
        /// <summary>
        /// Each dependency is wrapped in Lazy&lt;T&gt;, so it is resolved on first .Value access
        /// and not when the service is built.
        /// </summary>
        private readonly Lazy<ICardIndexFormsNavigator> _cardIndexFormsNavigator;
        private readonly Lazy<IDocumentTypeRepository> _documentTypeRepository;
        private readonly Lazy<IHmfContextManager> _hmfContextManager;

        public ContactOfferService(Lazy<ICardIndexFormsNavigator> cardIndexFormsNavigator, Lazy<IDocumentTypeRepository> documentTypeRepository, Lazy<IHmfContextManager> hmfContextManager)
        {
            _cardIndexFormsNavigator = cardIndexFormsNavigator;
            _documentTypeRepository = documentTypeRepository;
            _hmfContextManager = hmfContextManager;
        }

        /// <summary>
        /// A missing id leaves its key out of the form arguments entirely rather than setting it to
        /// null.
        /// </summary>
        public void CreateNewOfferDocument(int? contactId = null, int? contractorId = null)
        {
            var editFormArgs = new OpenEditFormArgs("OfferDocument", FormState.Edit);
            editFormArgs["TableName"] = "OfferDocuments";
            editFormArgs["DataName"] = "OfferDocument";
            // First() throws when the repository returns no type for OfferSales; when several
            // match, the first one is used.
            var ofertaDocType = _documentTypeRepository.Value.GetByCharacter(DocumentTypeEnum.OfferSales).First();
            editFormArgs["DocumentTypeId"] = ofertaDocType.Id;
            editFormArgs["DepartmentId"] = _hmfContextManager.Value.GetSelectedDepartment();
            if (contactId.HasValue)
            {
                editFormArgs["ContactId"] = contactId.Value;
            }

            if (contractorId.HasValue)
            {
                editFormArgs["ContractorId"] = contractorId.Value;
            }
            _cardIndexFormsNavigator.Value.OpenForm(editFormArgs);
        }
    }
}

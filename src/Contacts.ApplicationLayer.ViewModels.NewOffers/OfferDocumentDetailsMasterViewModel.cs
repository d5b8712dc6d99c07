using Contacts.BusinessLayer.DTOs.NewOffer;
using Contacts.Interfaces.ApplicationServices;
using Contacts.Interfaces.ApplicationServices.NewOffer;
using Newtonsoft.Json;
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Handel.ApplicationLayer.ViewModels;
using PrilaDex.Handel.Interfaces.Views;

namespace Contacts.ApplicationLayer.ViewModels.NewOffers
{
    /// <summary>
    /// View model of the offer document form: an offer document of the trade program, read through the offer
    /// service, with its contact and whether an order was generated from it.
    /// </summary>
    public class OfferDocumentDetailsMasterViewModel : DocumentBaseViewModel<IOfferDocumentDTO>
    {
        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore };

        private readonly INewOfferService newOfferService;
        private readonly IOrderService orderService;

        public OfferDocumentDetailsMasterViewModel(IBasUpdateSubscription basUpdateSubscription, IUIComponentRegistrar uiComponentRegistrar,
            INewOfferService newOfferService, IOrderService orderService)
            : base(basUpdateSubscription, uiComponentRegistrar)
        {
            this.newOfferService = newOfferService;
            this.orderService = orderService;
        }

        /// <summary>An order was generated from the offer (its articles cannot be ordered again from the form).</summary>
        public bool IsOrderGenerated => Id.HasValue && Id.Value > 0 && orderService.HasOrders(Id.Value);

        /// <summary>Gives the offer the contact.</summary>
        public void SetContact(int contactId)
        {
            var dto = GetData();
            if (dto != null)
                dto.ContactId = contactId;
        }

        /// <summary>Starts a new offer as a copy of the offer of the id (its contact, contractor, kind, catalogue and status).</summary>
        public void InitializeCopy(int sourceOfferId)
        {
            var source = newOfferService.GetById(sourceOfferId);
            NewDocument(new PrilaDex.Handel.Interfaces.DTO.NewDocumentParameters { KindId = source?.KindId, CatalogId = source?.CatalogId });
            var dto = GetData();
            if (source == null || dto == null)
                return;

            dto.ContactId = source.ContactId;
            dto.ContractorId = source.ContractorId;
            dto.OfferStatusId = source.OfferStatusId;
            dto.Currency = source.Currency;
            dto.Description = source.Description;
        }

        protected override IOfferDocumentDTO CreateDTO()
        {
            return new OfferDocumentDTO();
        }

        protected override string CreateSerializedDTO(object obj)
        {
            return JsonConvert.DeserializeXNode(CreateJsonFromDTO(obj), "OfferDocument").ToString();
        }

        protected override string CreateJsonFromDTO(object obj)
        {
            return JsonConvert.SerializeObject(obj, JsonSettings);
        }

        protected override IOfferDocumentDTO Load()
        {
            return Id.HasValue ? newOfferService.GetById(Id.Value) : null;
        }
    }
}

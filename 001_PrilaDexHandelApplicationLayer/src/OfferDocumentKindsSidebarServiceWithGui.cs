/*
 * Lets a user create or edit an offer document kind through a popup that is driven by metadata,
 * then writes the result back through the repository. OpenKindPopup() shows an empty popup and
 * adds the result as a new record. OpenKindPopup(int) loads the existing record, turns it into
 * metadata XML as the popup's InitialData, and updates the record from the result. Both paths
 * share the same argument builders, presentation settings and the MapResultToDTO conversion.
 * Nothing is saved unless the popup reports OK. Each dependency is held as a Lazy and is only
 * resolved the first time its Value is read.
 */
using System;
using PrilaDex.Common.Metadata.API;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.ApplicationLayer.Metadata;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Services.Offers;
using MetadataOfferDocumentKind = PrilaDex.Handel.Interfaces.Metadata.DTO.OfferDocumentKind;

namespace PrilaDex.Handel.ApplicationLayer
{
    public class OfferDocumentKindsSidebarServiceWithGui : IOfferDocumentKindsSidebarServiceWithGui
    {
        /// <summary>
        /// Thrown by OpenKindPopup(int) when the id is below 1, before the repository is queried.
        /// </summary>
        private const string InvalidIdExceptionMessage = "Podany identyfikator musi być większy od 1.";
        /// <summary>
        /// Thrown by OpenKindPopup(int) when the repository's GetById returns null for an id that
        /// passed the range check.
        /// </summary>
        private const string DocumentKindForGivenIdNotFoundExeptionMessage = "Nie odnaleziono rodzaju o podanym identyfikatorze.";
        /// <summary>
        /// One key is used for the data metadata lookup, the UI metadata lookup and the metadata
        /// DTO factory, so all three must describe the same structure.
        /// </summary>
        private const string OfferDocumentKindKeyName = "OfferDocumentKind";
        /// <summary>
        /// The constructor only stores these Lazy wrappers, so building this service resolves none
        /// of the six dependencies; each is resolved on its first Value access.
        /// </summary>
        private readonly Lazy<IDataMetadataService> _dataMetadataService;
        private readonly Lazy<IUIMetadataRepository> _uIMetadataRepository;
        private readonly Lazy<IMetadataDTOFactory> _metadataDTOFactory;
        private readonly Lazy<IOfferDocumentKindsRepository> _offerDocumentKindsRepository;
        private readonly Lazy<IPopupUIService> _popupUIService;
        private readonly Lazy<IServiceFactory> _serviceFactory;

        public OfferDocumentKindsSidebarServiceWithGui(
            Lazy<IDataMetadataService> dataMetadataService,
            Lazy<IUIMetadataRepository> uIMetadataRepository,
            Lazy<IMetadataDTOFactory> metadataDTOFactory,
            Lazy<IOfferDocumentKindsRepository> offerDocumentKindsRepository,
            Lazy<IPopupUIService> popupUIService,
            Lazy<IServiceFactory> serviceFactory)
        {
            _dataMetadataService = dataMetadataService;
            _uIMetadataRepository = uIMetadataRepository;
            _metadataDTOFactory = metadataDTOFactory;
            _offerDocumentKindsRepository = offerDocumentKindsRepository;
            _popupUIService = popupUIService;
            _serviceFactory = serviceFactory;
        }

        /// <summary>
        /// Create path: builds arguments with no InitialData, so the popup starts with no values
        /// taken from any stored record.
        /// </summary>
        public void OpenKindPopup()
        {
            var args = PreparePopupServiceArgs();
            var presentationArgs = PreparePopupPresentationArgs();
            var result = _popupUIService.Value.Show(args, presentationArgs);
            // Any OperationResult other than OK ends the method, and the repository is not
            // touched.
            if (result.OperationResult != Common.Interfaces.MessageResult.OK)
            {
                return;
            }
            // The new entity's Id is whatever the popup's result data holds, because
            // MapResultToDTO copies it from there.
            var offerDocumentKind = MapResultToDTO(result);
            _offerDocumentKindsRepository.Value.Add(offerDocumentKind);
        }

        /// <summary>
        /// Edit path: validates the id, loads the record, seeds the popup with its values and saves
        /// the edited result with Update.
        /// </summary>
        public void OpenKindPopup(int id)
        {
            // Ids of 0 or below are rejected here; 1 is the smallest id that reaches GetById.
            if (id < 1)
            {
                throw new InvalidOperationException(InvalidIdExceptionMessage);
            }
            var offerDocumentKind = _offerDocumentKindsRepository.Value.GetById(id);
            if (offerDocumentKind == null)
            {
                throw new InvalidOperationException(DocumentKindForGivenIdNotFoundExeptionMessage);
            }

            // The overload that takes the entity copies its fields into metadata XML and passes it
            // as InitialData, so the popup opens with the stored values.
            var args = PreparePopupServiceArgs(offerDocumentKind);
            var presentationArgs = PreparePopupPresentationArgs();

            var result = _popupUIService.Value.Show(args, presentationArgs);
            if (result.OperationResult != Common.Interfaces.MessageResult.OK)
            {
                return;
            }
            // The Id passed to Update is read back from the result data, which was seeded from the
            // loaded record's Id, not taken straight from the id parameter.
            var offerDocumentKindDTO = MapResultToDTO(result);
            _offerDocumentKindsRepository.Value.Update(offerDocumentKindDTO);
        }

        /// <summary>
        /// Argument set for the create path, with no InitialData. The data operations service comes
        /// from the service factory and is cast to IDataOperationsService; the cast throws
        /// InvalidCastException if the factory returns any other type.
        /// </summary>
        private PopupServiceArgs PreparePopupServiceArgs()
        {
            return new PopupServiceArgs
            {
                DataMetadata = _dataMetadataService.Value.GetDataMetadataXml(OfferDocumentKindKeyName),
                UiMetadata = _uIMetadataRepository.Value.GetUIMetadata(OfferDocumentKindKeyName),
                DataOperationsService =
                    (IDataOperationsService)_serviceFactory.Value.ConstructService(typeof(OfferDocumentKindDataOperationsService)),
                PossibleButtons = Common.Interfaces.PossibleResults.SaveAndClose,
            };
        }

        /// <summary>
        /// Copies every entity field into a metadata DTO made by the factory under the shared key.
        /// Id, Name and BaseType expose Value directly, while the other fields are reached through
        /// ISimpleTypeWrapper casts to string or int. Each cast throws if a member does not
        /// implement that wrapper type.
        /// </summary>
        private PopupServiceArgs PreparePopupServiceArgs(OfferDocumentKind kindDTO)
        {
            MetadataOfferDocumentKind offerDocumentKind = _metadataDTOFactory.Value.Create<MetadataOfferDocumentKind>(
                OfferDocumentKindKeyName, true);
            offerDocumentKind.Id.Value = kindDTO.Id;
            // The entity's CardName is stored in the metadata Name field, and MapResultToDTO
            // reverses this pairing.
            offerDocumentKind.Name.Value = kindDTO.CardName;
            offerDocumentKind.BaseType.Value = kindDTO.DocumentBaseType;
            ((ISimpleTypeWrapper<string>)offerDocumentKind.DocumentType).Value = kindDTO.DocumentType;
            ((ISimpleTypeWrapper<string>)offerDocumentKind.DocumentSeries).Value = kindDTO.DocumentSeries;
            ((ISimpleTypeWrapper<int>)offerDocumentKind.PaymentRegistryId).Value = kindDTO.PaymentRegistryId;
            ((ISimpleTypeWrapper<int>)offerDocumentKind.PaymentFormId).Value = kindDTO.PaymentFormId;
            ((ISimpleTypeWrapper<int>)offerDocumentKind.PriceTypeId).Value = kindDTO.PriceTypeId;
            ((ISimpleTypeWrapper<int>)offerDocumentKind.PriceKind).Value = kindDTO.PriceKind;
            ((ISimpleTypeWrapper<int>)offerDocumentKind.Currency).Value = kindDTO.Currency;
            ((ISimpleTypeWrapper<string>)offerDocumentKind.Marker).Value = kindDTO.Marker;
            ((ISimpleTypeWrapper<int>)offerDocumentKind.DepartmentId).Value = kindDTO.DepartmentId;

            var service =
                (IDataOperationsService)_serviceFactory.Value.ConstructService(typeof(OfferDocumentKindDataOperationsService));

            // InitialData is the XML of the filled DTO, read through the MetadataDTOWrapper cast.
            // The other arguments match the create path.
            return new PopupServiceArgs
            {
                DataMetadata = _dataMetadataService.Value.GetDataMetadataXml(OfferDocumentKindKeyName),
                UiMetadata = _uIMetadataRepository.Value.GetUIMetadata(OfferDocumentKindKeyName),
                PossibleButtons = Common.Interfaces.PossibleResults.SaveAndClose,
                InitialData = ((MetadataDTOWrapper)offerDocumentKind).Xml,
                DataOperationsService = service
            };
        }

        /// <summary>
        /// The create and edit paths share one fixed presentation: a literal title and a 450 by 200
        /// size.
        /// </summary>
        private PopupServicePresentationArgs PreparePopupPresentationArgs()
        {
            return new PopupServicePresentationArgs
            {
                Title = "Rodzaje ofert",
                Width = 450,
                Height = 200,
            };
        }

        /// <summary>
        /// Mirrors the field copying in PreparePopupServiceArgs(OfferDocumentKind) in reverse. A
        /// field added to one method must be added to the other, or it will be lost on a round trip
        /// through the popup.
        /// </summary>
        private OfferDocumentKind MapResultToDTO(PopupServiceResult result)
        {
            // Builds the metadata DTO from the popup's returned data and also assigns that data to
            // the wrapper's Xml before any values are read.
            MetadataOfferDocumentKind metadataDto = _metadataDTOFactory.Value.CreateFromData<MetadataOfferDocumentKind>((object)result.ResultData);
            ((MetadataDTOWrapper)metadataDto).Xml = result.ResultData;
            var dto = new OfferDocumentKind
            {
                Id = metadataDto.Id.Value,
                CardName = metadataDto.Name.Value,
                DocumentBaseType = metadataDto.BaseType.Value,
                DocumentType = ((ISimpleTypeWrapper<string>)metadataDto.DocumentType).Value,
                DocumentSeries = ((ISimpleTypeWrapper<string>)metadataDto.DocumentSeries).Value,
                PaymentRegistryId = ((ISimpleTypeWrapper<int>)metadataDto.PaymentRegistryId).Value,
                PaymentFormId = ((ISimpleTypeWrapper<int>)metadataDto.PaymentFormId).Value,
                PriceTypeId = ((ISimpleTypeWrapper<int>)metadataDto.PriceTypeId).Value,
                PriceKind = ((ISimpleTypeWrapper<int>)metadataDto.PriceKind).Value,
                Currency = ((ISimpleTypeWrapper<int>)metadataDto.Currency).Value,
                Marker = ((ISimpleTypeWrapper<string>)metadataDto.Marker).Value,
                DepartmentId = ((ISimpleTypeWrapper<int>)metadataDto.DepartmentId).Value
            };

            return dto;
        }
    }
}

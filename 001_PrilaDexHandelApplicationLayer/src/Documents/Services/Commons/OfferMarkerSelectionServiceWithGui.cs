/*
 * Specializes the generic marker-selection dialog service for offer card-index entries by
 * supplying its three hooks: the DTO to edit, the data metadata XML and the UI metadata. All three
 * are looked up under the same name, nameof(OfferMarkerSelection), so the created object, its data
 * description and its layout refer to one metadata definition. Renaming that class changes the key
 * used for every lookup.
 */
using PrilaDex.Common.Business.ApplicationLayer.Services;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using PrilaDex.Handel.Interfaces.DTO.Offer;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class OfferMarkerSelectionServiceWithGui : MarkerSelectionServiceWithGui<HmOfferCardIndexDTO>
    {
        public OfferMarkerSelectionServiceWithGui(
            IPopupUIService popupUIService,
            IDataMetadataService dataMetadataService,
            IUIMetadataRepository uIMetadataRepository,
            IMetadataDTOFactory dtoFactory,
            ICardIndexTagRepository<HmOfferCardIndexDTO> tagsRepository)
            : base(popupUIService, dataMetadataService, uIMetadataRepository, dtoFactory, tagsRepository)
        { }

        protected override PrilaDex.Common.Business.Interfaces.Metadata.DTO.MarkerSelection CreateMarkerSelectionDto()
        {
            return _dtoFactory.Create<OfferMarkerSelection>(nameof(OfferMarkerSelection), true);
        }

        protected override string GetDataMetadataXml()
        {
            return _dataMetadataService.GetDataMetadataXml(nameof(OfferMarkerSelection));
        }

        protected override string GetUIMetadata()
        {
            return _uIMetadataRepository.GetUIMetadata(nameof(OfferMarkerSelection));
        }
    }
}

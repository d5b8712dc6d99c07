/*
 * Lets the user pick one marker and writes it as the tag of every selected row of a card index.
 * SelectMarker first asks the tag repository whether changes are allowed. It then builds the
 * derived class's DTO, sets the row count on it and shows it in a popup, using the data and UI
 * metadata the derived class supplies. It reads the confirmed data back through the DTO factory
 * and sets the chosen marker's visible value on each id.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Business.Interfaces.Common;
using PrilaDex.Common.Business.Interfaces.Metadata.DTO;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using PrilaDex.Common.Tools;
using CommonInterfaces = PrilaDex.Common.Interfaces;

namespace PrilaDex.Common.Business.ApplicationLayer.Services
{
    /// <summary>
    /// Sets a marker on the selected rows of a card index of T: asks for the marker in a popup (the DTO and its
    /// metadata come from the derived class) and gives every selected row the chosen marker as its tag.
    /// </summary>
    public abstract class MarkerSelectionServiceWithGui<T> : IMarkerSelectionService<T>
    {
        /// <summary>
        /// These fields are protected so derived classes can use the same services when they build
        /// the DTO and metadata.
        /// </summary>
        protected readonly IPopupUIService _popupUIService;
        protected readonly IDataMetadataService _dataMetadataService;
        protected readonly IUIMetadataRepository _uIMetadataRepository;
        protected readonly IMetadataDTOFactory _dtoFactory;
        protected readonly ICardIndexTagRepository<T> _tagsRepository;

        protected MarkerSelectionServiceWithGui(IPopupUIService popupUIService, IDataMetadataService dataMetadataService, IUIMetadataRepository uIMetadataRepository, IMetadataDTOFactory dtoFactory, ICardIndexTagRepository<T> tagsRepository)
        {
            _popupUIService = popupUIService;
            _dataMetadataService = dataMetadataService;
            _uIMetadataRepository = uIMetadataRepository;
            _dtoFactory = dtoFactory;
            _tagsRepository = tagsRepository;
        }

        /// <summary>
        /// The derived class supplies the popup's DTO, its data metadata XML and its UI metadata;
        /// SelectMarker calls all three on every use.
        /// </summary>
        protected abstract MarkerSelection CreateMarkerSelectionDto();

        protected abstract string GetDataMetadataXml();

        protected abstract string GetUIMetadata();

        /// <summary>
        /// False when tags may not be changed now, the popup is not confirmed or no marker is chosen.
        /// </summary>
        public bool SelectMarker(IEnumerable<int> selectedIds)
        {
            // When the repository forbids tag changes, no popup is shown and nothing is written.
            if (!_tagsRepository.IsTagChangeAllowed())
            {
                return false;
            }

            // The ids are listed once, so the count shown and the rows tagged come from the same
            // pass, even for a lazy sequence.
            var ids = selectedIds.ToList();
            var dto = CreateMarkerSelectionDto();
            dto.SelectedRows.Value = ids.Count;

            // Only an OK button is offered; any result other than OK leaves every row unchanged.
            var popupResult = _popupUIService.Show(
                new PopupServiceArgs
                {
                    DataMetadata = GetDataMetadataXml(),
                    UiMetadata = GetUIMetadata(),
                    InitialData = dto.Xml,
                    PossibleButtons = CommonInterfaces.PossibleResults.OK
                },
                new PopupServicePresentationArgs
                {
                    Title = "Ustawienie znacznika dla wybranych dokumentów",
                    Width = 360,
                    Height = 100,
                    WindowType = PrilaDex.Common.Metadata.API.Enums.WindowType.Document,
                    IsSingleInstanceWindow = false
                });

            if (popupResult.OperationResult != CommonInterfaces.MessageResult.OK)
            {
                return false;
            }

            var result = _dtoFactory.CreateFromData<MarkerSelection>(popupResult.ResultData);
            if (result.Marker.Value == null)
            {
                return false;
            }

            // Every selected id gets the same tag, one SetTag call per id; an empty selection
            // writes nothing but still returns true.
            var tag = MarkerHelper.GetVisibleValue(result.Marker.Value);
            foreach (var id in ids)
            {
                _tagsRepository.SetTag(id, tag);
            }

            return true;
        }
    }
}

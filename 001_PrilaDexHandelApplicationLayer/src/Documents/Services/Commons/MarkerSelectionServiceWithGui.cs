/*
 * Lets a user apply one marker to a set of selected rows through a popup, then writes that marker
 * for every selected id. SelectMarker checks the operation permission first, shows an error naming
 * the current user's login and stops if it is refused. Otherwise it builds a MarkerSelection DTO
 * holding the row count and opens a popup whose data metadata, UI metadata and initial data all
 * come from the "MarkerSelection" name. On OK it rebuilds the DTO from the popup's result data and
 * passes the converted marker to the tags repository. It returns true only when tags were actually
 * set.
 */
using PrilaDex.Users.Interfaces.Services;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Tools;
using PrilaDex.Handel.Dal.Repositories.Tags;
using PrilaDex.Handel.Interfaces.Consts;
using PrilaDex.Handel.Interfaces.DTO.Offer;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System.Collections.Generic;
using System.Linq;
using Enums = PrilaDex.Common.Metadata.API.Enums;
using CommonInterfaces = PrilaDex.Common.Interfaces;
using PrilaDex.Common.Business.Interfaces.Metadata.DTO;
using IMarkerSelectionService = PrilaDex.Common.Business.Interfaces.Common.IMarkerSelectionService<PrilaDex.Handel.Interfaces.DTO.Offer.HmOfferCardIndexDTO>;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class MarkerSelectionServiceWithGui : IMarkerSelectionService
    {
        private readonly IPopupUIService _popupUIService;
        private readonly IDataMetadataService _dataMetadataService;
        private readonly IUIMetadataRepository _uIMetadataRepository;
        private readonly ILpService _lpService;
        private readonly IMetadataDTOFactory _dtoFactory;
        private readonly OfferTagsRepository _offerTagsRepository;
        private readonly ILoginService _loginService;
        private readonly IOperationsPermissionsService _operationsPermissionsService;

        public MarkerSelectionServiceWithGui(IPopupUIService popupUIService, IDataMetadataService dataMetadataService, IUIMetadataRepository uIMetadataRepository, ILpService lpService, IMetadataDTOFactory dtoFactory, OfferTagsRepository offerTagsRepository, ILoginService loginService, IOperationsPermissionsService operationsPermissionsService)
        {
            _popupUIService = popupUIService;
            _dataMetadataService = dataMetadataService;
            _uIMetadataRepository = uIMetadataRepository;
            _lpService = lpService;
            _dtoFactory = dtoFactory;
            _offerTagsRepository = offerTagsRepository;
            _loginService = loginService;
            _operationsPermissionsService = operationsPermissionsService;
        }

        public bool SelectMarker(IEnumerable<int> selectedIds)
        {
            // The permission check runs before any popup, so a refused user never sees the
            // selection window and nothing is written.
            if (!HasPermission())
            {
                _popupUIService.ShowError(PermissionMessages.NoPermissionToChangeMarker(_loginService.CurrentUser.Login), (PopupServicePresentationArgs)null);
                return false;
            }

            // Count() enumerates selectedIds here, and the same sequence is handed to SetTags
            // later, so the popup shows the number of ids that will be tagged.
            var popupResult = ShowPopup(selectedIds.Count());

            // Any result other than OK skips the update and reaches the final return false.
            if (popupResult.OperationResult == CommonInterfaces.MessageResult.OK)
            {
                var result = _dtoFactory.CreateFromData<MarkerSelection>(popupResult.ResultData);

                // Without a marker value the tags are left untouched and the call reports false
                // even though OK was pressed.
                if (result.Marker.Value != null)
                {
                    // What is stored for each selected id is the value returned by
                    // MarkerHelper.GetVisibleValue, not the raw marker value from the DTO.
                    _offerTagsRepository.SetTags(selectedIds, MarkerHelper.GetVisibleValue(result.Marker.Value));
                    return true;
                }
            }

            return false;
        }

        private bool HasPermission()
        {
            var permissionResult = _operationsPermissionsService.GetPermissionsData(new List<string>()
            {
                "{'Symfonia':'2328','SymfoniaERP':'HMF2328'}"
            });

            // A null result counts as denied, and every returned entry must grant access. All() is
            // true for an empty list, so a non-null empty result counts as permitted.
            return permissionResult != null && permissionResult.All(p => p.Access);
        }

        private PopupServiceResult ShowPopup(int selectedRows)
        {
            // The "MarkerSelection" name must match the metadata names used in
            // CreatePopupServiceArgs, because the DTO's Xml becomes the popup's initial data.
            var dto = _dtoFactory.Create<MarkerSelection>("MarkerSelection", true);

            // Pre-fills the number of selected ids into the DTO before it is serialised for the
            // popup. For example, 5 selected ids give SelectedRows = 5.
            dto.SelectedRows.Value = selectedRows;

            var serviceArgs = CreatePopupServiceArgs(dto);
            var presentationArgs = CreatePopupPresentationArgs();

            return _popupUIService.Show(serviceArgs, presentationArgs);
        }

        private PopupServicePresentationArgs CreatePopupPresentationArgs()
        {
            // The window is small and fixed in size. It is not limited to a single instance.
            var presentationArgs = new PopupServicePresentationArgs
            {
                Title = "Ustawienie znacznika dla wybranych dokumentów",
                Width = 360,
                Height = 100,
                WindowType = PrilaDex.Common.Metadata.API.Enums.WindowType.Document,
                IsSingleInstanceWindow = false
            };
            return presentationArgs;
        }

        private PopupServiceArgs CreatePopupServiceArgs(MarkerSelection selectFactor)
        {
            // Only the OK button is offered, so SelectMarker compares the result against OK alone.
            var serviceArgs = new PopupServiceArgs()
            {
                DataMetadata = _dataMetadataService.GetDataMetadataXml("MarkerSelection"),
                UiMetadata = _uIMetadataRepository.GetUIMetadata("MarkerSelection"),
                InitialData = selectFactor.Xml,
                PossibleButtons = CommonInterfaces.PossibleResults.OK
            };
            return serviceArgs;
        }
    }
}

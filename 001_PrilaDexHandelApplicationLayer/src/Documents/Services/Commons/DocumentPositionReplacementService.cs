/*
 * Lets a user move a document position to another user ordinal number through a popup dialog.
 * CanExecute decides whether the action is offered. Move shows the popup that ShowPopup builds
 * from metadata looked up under the ReplaceDocumentPosition name, and reads the chosen number from
 * the returned data. It then asks the position service to move the position and returns a code
 * telling the caller whether the move was blocked, cancelled or done.
 */
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System.Xml;


namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class DocumentPositionReplacementService : IDocumentPositionReplacementService
    {
        private readonly IPopupUIService popupUIService;
        private readonly IDataMetadataService dataMetadataService;
        private readonly IUIMetadataRepository uIMetadataRepository;
        private readonly IMetadataDTOFactory dtoFactory;
        private readonly ReplaceDocumentPositionDataOperationService replacePositionDataOperationService;

        private readonly ILpService _lpService;

        public DocumentPositionReplacementService(
            IPopupUIService popupUIService,
            IDataMetadataService dataMetadataService,
            IUIMetadataRepository uIMetadataRepository,
            ILpService lpService,
            IMetadataDTOFactory dtoFactory,
            ReplaceDocumentPositionDataOperationService replacePositionDataOperationService)
        {
            this.popupUIService = popupUIService;
            this.dataMetadataService = dataMetadataService;
            this.uIMetadataRepository = uIMetadataRepository;
            _lpService = lpService;
            this.dtoFactory = dtoFactory;
            this.replacePositionDataOperationService = replacePositionDataOperationService;
        }

        /// <summary>
        /// True only when a position is selected, the document is not a correction, the view is in
        /// edit mode and there are at least two positions. Inventory documents reject positions
        /// that are sets themselves, and other documents reject positions that belong to a set. The
        /// null check comes first, so IsCorrection is not read when nothing is selected.
        /// </summary>
        public bool CanExecute(BaseDocument doc, BasePositionLight currentPos, bool isInEditMode, int positionsCount)
        {
            var c1 = currentPos != null && !doc.IsCorrection.Value;
            var c2 = isInEditMode;
            var c3 = positionsCount > 1;
            if (c1 && c2 && c3)
            {
                if (doc is InventoryDocument)
                {
                    return !currentPos.IsSet;
                }
                return !currentPos.IsElementOfSet;
            }
            return false;
        }

        /// <summary>
        /// Returns -1 when either the moved position or the one at the target number is a set
        /// element with NoEditOfSet. Returns the target number when the move succeeded, and 0 when
        /// the popup was not confirmed or the position service refused the move.
        /// </summary>
        public int Move(BaseDocument doc, ReplaceDocumentPosition pos, BasePositionLight currentPosition, int currentIndex)
        {
            var popupData = ShowPopup(pos);

            if (popupData.OperationResult == Common.Interfaces.MessageResult.OK)
            {
                // The popup's result XML is turned back into a typed DTO so the number the user
                // entered can be read.
                var replace = dtoFactory.CreateFromData<ReplaceDocumentPosition>(popupData.ResultData);

                // Finds the position now holding the target number, so its set lock can be checked
                // as well as the moved one's.
                var pos2 = (BasePositionLight)_lpService.GetPositionByUserOrdinalNumber(doc, replace.NewPositionNumber.Value);

                if ((currentPosition.IsElementOfSet && currentPosition.NoEditOfSet)
                    || (pos2.IsElementOfSet && pos2.NoEditOfSet))
                {
                    return -1;
                }

                else if (_lpService.MoveDocumentPosition(doc, currentIndex, replace.NewPositionNumber.Value))
                {
                    return replace.NewPositionNumber.Value;
                }
            }

            return 0;
        }

        private PopupServiceResult ShowPopup(ReplaceDocumentPosition replacePosition)
        {
            var initPopupServiceArgs = CreatePopupServiceArgs(replacePosition);

            var popupServicePresentationArgs = CreatePopupPresentationArgs();

            return popupUIService.Show(initPopupServiceArgs, popupServicePresentationArgs);
        }

        private PopupServicePresentationArgs CreatePopupPresentationArgs()
        {
            return new PopupServicePresentationArgs
            {
                Title = "Zmiana numeru pozycji",
                Width = 500,
                Height = 200,
                WindowType = WindowType.View,
                IsSingleInstanceWindow = false
            };
        }

        /// <summary>
        /// The dialog's data and UI metadata are both looked up by the ReplaceDocumentPosition type
        /// name, and the caller's DTO XML supplies the starting values.
        /// </summary>
        private PopupServiceArgs CreatePopupServiceArgs(ReplaceDocumentPosition replacePosition)
        {
            return new PopupServiceArgs
            {
                DataMetadata = dataMetadataService.GetDataMetadataXml(nameof(ReplaceDocumentPosition)),
                UiMetadata = uIMetadataRepository.GetUIMetadata(nameof(ReplaceDocumentPosition)),
                InitialData = replacePosition.Xml,
                PossibleButtons = Common.Interfaces.PossibleResults.OKCancel,
                DataOperationsService = replacePositionDataOperationService
            };
        }
    }
}

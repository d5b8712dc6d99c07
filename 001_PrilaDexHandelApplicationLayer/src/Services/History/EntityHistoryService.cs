/*
 * Records change history for entities and shows it in popups. UpdateHistory builds a ChangeHistory
 * record stamped with the current user's login and local time. For updates and deletes it attaches
 * the full original XML, and for updates between two XDocuments it also attaches a diff from the
 * element comparer, then hands the record to the repository. ShowHistory loads an entity's records
 * ordered by Id, turns them into a ChangeHistory DTO and opens a popup. That popup's ShowDetails
 * operation calls back into ShowHistoryDetails, which picks a viewer from the record's data name
 * and modification type.
 */
using PrilaDex.Users.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Tools;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.BusinessLayer.Entities.History;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Exceptions;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Services.History;
using PrilaDex.Handel.Interfaces.Services.Offers;
using ChangeHistory = PrilaDex.Handel.BusinessLayer.Entities.History.ChangeHistory;
using ChangeHistoryDetail = PrilaDex.Handel.BusinessLayer.Entities.History.ChangeHistoryDetail;
using ChangeHistoryDto = PrilaDex.Handel.Interfaces.Metadata.DTO.ChangeHistory;
using ChangeHistoryDetailLightDto = PrilaDex.Handel.Interfaces.Metadata.DTO.ChangeHistoryDetailLight;

namespace PrilaDex.Handel.ApplicationLayer.Services.History
{
    public class EntityHistoryService : IEntityHistoryService
    {
        /// <summary>
        /// Each dependency is wrapped in Lazy, so it is resolved on its first .Value access rather
        /// than when the service is constructed.
        /// </summary>
        private readonly Lazy<IChangeHistoryRepository> _changeHistoryRepository;
        private readonly Lazy<IEntityHistoryDetailsViewer> _entityHistoryDetailsViewer;
        private readonly Lazy<IArchivedOfferHistoryViewer> _archivedOfferHistoryViewer;
        private readonly Lazy<IPopupUIService> _popupUIService;
        private readonly Lazy<IDataMetadataService> _dataMetadataService;
        private readonly Lazy<IUIMetadataRepository> _uiMetadataRepository;
        private readonly Lazy<IMetadataDTOFactory> _metadataDTOFactory;
        private readonly Lazy<ILoginService> _loginService;
        private readonly Lazy<XElementComparerFactory.XElementComparer> _elementComparer;
        private readonly Lazy<ILogger<EntityHistoryService>> _logger;

        public EntityHistoryService(Lazy<IChangeHistoryRepository> changeHistoryRepository,
            Lazy<IEntityHistoryDetailsViewer> entityHistoryDetailsViewer,
            Lazy<IArchivedOfferHistoryViewer> archivedOfferHistoryViewer,
            Lazy<IPopupUIService> popupUIService,
            Lazy<IDataMetadataService> dataMetadataService,
            Lazy<IUIMetadataRepository> uiMetadataRepository,
            Lazy<IMetadataDTOFactory> metadataDTOFactory,
            Lazy<ILoginService> loginService,
            Lazy<XElementComparerFactory.XElementComparer> elementComparer,
            Lazy<ILogger<EntityHistoryService>> logger)
        {
            _changeHistoryRepository = changeHistoryRepository;
            _entityHistoryDetailsViewer = entityHistoryDetailsViewer;
            _archivedOfferHistoryViewer = archivedOfferHistoryViewer;
            _popupUIService = popupUIService;
            _dataMetadataService = dataMetadataService;
            _uiMetadataRepository = uiMetadataRepository;
            _metadataDTOFactory = metadataDTOFactory;
            _loginService = loginService;
            _elementComparer = elementComparer;
            _logger = logger;
        }

        #region public
        /// <summary>
        /// Ordering by Id matters because the popup's selected row index is used directly as an
        /// index into this list.
        /// </summary>
        public bool ShowHistory(int entityId, string dataName, int? historyId)
        {
            var histories = _changeHistoryRepository.Value.GetByEntityId(entityId, dataName).OrderBy(x => x.Id).ToList();
            // Returning early keeps an empty list away from the private ShowHistory and
            // CreateHistoryDto, which call Last() and would throw on it.
            if (!histories.Any()) return false;

            ShowHistory(histories, historyId);
            return true;
        }

        /// <summary>
        /// Exceptions are shown in a popup instead of being thrown to the caller. An unknown id
        /// returns null and does nothing.
        /// </summary>
        public void ShowHistoryDetails(int historyId, bool showModal)
        {
            try
            {
                var history = _changeHistoryRepository.Value.GetById(historyId);
                if (history != null)
                {
                    // Only an OfferDocument record of type Create goes to the archived offer
                    // viewer; any other data name or modification type uses the generic details
                    // viewer.
                    if (history.DataName == "OfferDocument" && history.ModificationType == (short)ChangeHistoryModificationType.Create)
                    {
                        _archivedOfferHistoryViewer.Value.Show(history, showModal);
                    }
                    else
                    {
                        _entityHistoryDetailsViewer.Value.Show(history, showModal);
                    }
                }
            }
            catch (Exception exc)
            {
                // A permission denial appears as a warning with an OK button; any other exception
                // appears as an error message.
                if (exc is PermissionDeniedException)
                    _popupUIService.Value.ShowMessage(exc.Message, PossibleResults.OK, MessageType.Warning);
                else
                    _popupUIService.Value.ShowError(exc.Message);
            }
        }

        /// <summary>
        /// Writes one record with zero, one or two details. Example: an Update with two XDocuments
        /// stores a Complete and a Changes detail, an Update whose original is a string stores only
        /// Complete, and a Create stores none.
        /// </summary>
        public void UpdateHistory(int entityId, string dataName, string entityName, object orginalXml, object currentXml, ChangeHistoryModificationType modificationType, ChangeHistoryModificationSource? modificationSource)
        {
            var history = new ChangeHistory
            {
                DataName = dataName,
                ModificationType = (short)modificationType,
                ModificationSource = (short?)modificationSource,
                EntityId = entityId,
                EntityName = entityName,
                CreatedByUser = _loginService.Value.CurrentUser.Login,
                CreatedDateTime = DateTime.Now
            };

            if (orginalXml != null)
            {
                // For Create the original XML is not stored, even when one is passed in.
                if (modificationType == ChangeHistoryModificationType.Update || modificationType == ChangeHistoryModificationType.Delete)
                {
                    history.Details.Add(new ChangeHistoryDetail
                    {
                        DetailType = (short)ChangeHistoryDetailType.Complete,
                        DetailData = orginalXml.ToString(),
                        ChangeHistory = history
                    });
                }
            }

            // The diff is attempted only when both arguments are XDocument instances; other types,
            // such as strings or null, skip it.
            if (orginalXml is System.Xml.Linq.XDocument xDocument)
            {
                if (currentXml is System.Xml.Linq.XDocument xDocument2)
                {
                    if (modificationType == ChangeHistoryModificationType.Update)
                    {
                        try
                        {
                            // The current root is passed first and the original second. Each
                            // result entry pairs an XPath key with the changed element and its
                            // change type.
                            var result = _elementComparer.Value.CompareXml(xDocument2.Root, xDocument.Root);

                            var changesXmlRoot = new System.Xml.Linq.XElement("ChangesXML");
                            foreach (var item in result)
                            {
                                // The XElement copy constructor makes a deep copy, so adding
                                // attributes here leaves the compared documents unchanged.
                                var element = new System.Xml.Linq.XElement(item.Value.element);
                                element.Add(new System.Xml.Linq.XAttribute("XPath", item.Key));
                                element.Add(new System.Xml.Linq.XAttribute("XmlElementChangeType", item.Value.changeType));

                                // CreateHistoryDto later counts the children of this root to get
                                // the number of changes.
                                changesXmlRoot.Add(element);
                            }

                            history.Details.Add(new ChangeHistoryDetail
                            {
                                DetailType = (short)ChangeHistoryDetailType.Changes,
                                DetailData = changesXmlRoot.ToString(),
                                ChangeHistory = history
                            });
                        }
                        catch (Exception e)
                        {
                            _logger.Value.LogError(HistorySaveError(e.Message));
                        }
                    }
                }
            }

            _changeHistoryRepository.Value.AddHistory(history);
        }

        /// <summary>
        /// The data name comes from the dto's XPath and the current XML from its metadata service
        /// at call time. Callers therefore capture orginalXml before applying the change.
        /// </summary>
        public void UpdateHistoryForExistingDocument<T>(T dto, object orginalXml, ChangeHistoryModificationType modificationType, ChangeHistoryModificationSource? modificationSource) where T : BaseDocument
        {
            var xPathName = dto.XPath.Name();

            var currentXml = dto.MetadataService.GetXmlData();

            // The dto's Id must have a value, because Nullable.Value throws on null.
            UpdateHistory(dto.Id.Value, xPathName, dto.HistoryEntryDocumentName, orginalXml, currentXml, modificationType, modificationSource);
        }

        public void UpdateHistoryForExistingDocument<T>(int docId, object orginalXml, ChangeHistoryModificationType modificationType, ChangeHistoryModificationSource? modificationSource) where T : BaseDocument
        {
            var dto = _metadataDTOFactory.Value.Empty<T>();
            // A failed read is only logged; history is still written from the dto as it stands
            // after the read attempt.
            if (dto.Read(docId).IsError) 
                _logger.Value.LogError(DocumentReadError(docId));
            UpdateHistoryForExistingDocument(dto, orginalXml, modificationType, modificationSource);
        }

        public void UpdateHistoryForDocumentDeletion<T>(T dto) where T : BaseDocument
        {
            var xPathName = dto.XPath.Name();

            var currentXml = dto.MetadataService.GetXmlData();

            // On deletion the dto's current XML becomes the original snapshot and the current XML
            // is null. Only a Complete detail is stored, and the modification source is left null.
            UpdateHistory(dto.Id.Value, xPathName, dto.HistoryEntryDocumentName, currentXml, null, ChangeHistoryModificationType.Delete, null);
        }

        #endregion public

        #region private
        private void ShowHistory(IList<ChangeHistory> history, int? historyId)
        {
            // The local function below captures the history list, so rows selected in the popup
            // map straight to records.
            var showDetailsOperation = new DataOperation(XPathExtensions.JoinWithRoot("ChangeHistory", "HistoryDetails"), "ShowDetails");
            OperationResult showDetailsBtnOperation(ExecuteOperationArgs args)
            {
                // Only the first selected index is used. Example: selecting the third row gives
                // idx 2, which opens history[2] in a modal viewer.
                var idx = args.GetParam<IEnumerable<int>>("SelectedItems")?.FirstOrDefault();
                // idx is an int?, and comparisons with null are false, so an empty or missing
                // selection opens nothing.
                if (idx >= 0 && idx < history.Count)
                {
                    ShowHistoryDetails(history[idx.Value].Id, true);
                }
                return new OperationResult(args);
            }
            var popupServiceArgs = new PopupServiceArgs
            {
                DataMetadata = _dataMetadataService.Value.GetDataMetadataXml("ChangeHistory"),
                UiMetadata = _uiMetadataRepository.Value.GetUIMetadata("ChangeHistory"),
                InitialData = CreateHistoryDto(history, historyId).Xml,
                PossibleButtons = PossibleResults.OK,
                DataOperationsService = new DelegatesToDataOperationsService(new Dictionary<DataOperation, Func<ExecuteOperationArgs, OperationResult>>
                {
                    { showDetailsOperation, showDetailsBtnOperation }
                })
            };
            var presentationArgs = new PopupServicePresentationArgs
            {
                Title = $"Historia zmian dla {history.Last().EntityName}",
                Width = 800,
                Height = 500,
                WindowType = WindowType.Default,
                IsSingleInstanceWindow = false
            };
            _popupUIService.Value.Show(popupServiceArgs, presentationArgs);
        }

        /// <summary>
        /// The header fields come from the last record, with one light detail row per record in
        /// list order. IsMainElement is true only for the row whose Id equals historyId.
        /// </summary>
        public ChangeHistoryDto CreateHistoryDto(IList<ChangeHistory> history, int? historyId)
        {
            var lastHistory = history.Last();
            var result = _metadataDTOFactory.Value.Create<ChangeHistoryDto>("ChangeHistory", true);
            result.EntityType.Value = lastHistory.DataName;
            result.EntityId.Value = lastHistory.EntityId;
            result.EntityName.Value = lastHistory.EntityName;

            var details = new List<ChangeHistoryDetailLightDto>();
            foreach (var detail in history)
            {
                var modificationType = (ChangeHistoryModificationType)detail.ModificationType;
                // Only updates look up a stored Changes detail, and only the first one returned is
                // used.
                var completeDetail = modificationType == ChangeHistoryModificationType.Update ?
                    _changeHistoryRepository.Value.GetHistoryDetails(detail.Id, (short)ChangeHistoryDetailType.Changes).FirstOrDefault() : null;
                var detailDto = new ChangeHistoryDetailLightDto
                {
                    Id = detail.Id,
                    IsMainElement = historyId?.Equals(detail.Id) == true,
                    ModificationTypeId = (int)detail.ModificationType,
                    ModificationType = modificationType.GetDescription(),
                };

                // Create rows get fixed text. Updates with a Changes detail get its root's child
                // count; for example, three changed elements give "3". Delete rows and updates
                // whose diff was not saved leave TotalChanges unset.
                if (modificationType == ChangeHistoryModificationType.Create)
                {
                    detailDto.TotalChanges = "brak informacji";
                }
                else if (!string.IsNullOrEmpty(completeDetail?.DetailData))
                {
                    // The stored diff is reparsed only to count its elements; no element content
                    // is read here.
                    var completeDetailXml = System.Xml.Linq.XDocument.Parse(completeDetail.DetailData);
                    detailDto.TotalChanges = (completeDetailXml?.Root?.Elements()?.Count() ?? 0).ToString();
                }

                // A null source is treated as 0 before being cast to the enum for its description.
                detailDto.ModificationSource = ((ChangeHistoryModificationSource)(detail.ModificationSource ?? 0)).GetDescription();
                detailDto.CreatedByUser = detail.CreatedByUser;
                detailDto.CreatedDateTime = detail.CreatedDateTime;
                
                details.Add(detailDto);
            }

            result.HistoryDetails.AddItems(details, ChangeHistoryDetailLightDto.Props);
            return result;
        }

        /// <summary>
        /// Builds the message logged when the diff fails, with the exception text on its own line.
        /// </summary>
        private static string HistorySaveError(string internalError) => "Błąd zapisu historii oferty:" + Environment.NewLine + internalError + ".";
        private static string DocumentReadError(int docId) => $"Błąd odczytu dokumentu o identyfikatorze {docId}.";
    #endregion private
  }
}

/*
 * Lets the user pick which purchase document a correction applies to. FillHeaderAndCandidates
 * copies the incoming invoice values into a ChooseCorrectedDocument. It then calls a stored
 * procedure for candidate documents matching the contractor name and NIP, and appends one
 * candidate row per result. ShowChooseCorrectedDocumentWindow shows that document in a popup with
 * OK and Cancel buttons. It reads the selected candidate from the XML the popup returns. The
 * result is an integer where negative values are status codes and other values are candidate ids.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class ChooseCorrectedDocumentService : IChooseCorrectedDocumentService
    {
        private readonly IDataMetadataService dataMetadataService;
        private readonly IUIMetadataRepository uIMetadataRepository;
        private readonly IPopupUIService popupUIService;
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly ITradeDbContextFactory tradeDbContextFactory;
        private readonly IShowMessage showMessage;
        private readonly ISalePositionCalculationService salePositionCalculationService;

        public ChooseCorrectedDocumentService(
            IDataMetadataService dataMetadataService,
            IUIMetadataRepository uIMetadataRepository,
            IPopupUIService popupUIService,
            ITradeDbContextFactory tradeDbContextFactory,
            IShowMessage showMessage,
            IMetadataDTOFactory metadataDTOFactory
            )
        {
            this.dataMetadataService = dataMetadataService;
            this.uIMetadataRepository = uIMetadataRepository;
            this.popupUIService = popupUIService;
            this.tradeDbContextFactory = tradeDbContextFactory;
            this.showMessage = showMessage;
            this.metadataDTOFactory = metadataDTOFactory;
        }

        /// <summary>
        /// Returns -2 when no candidates exist and -1 when the user does not confirm with OK.
        /// Otherwise it returns the Id of the first selected candidate, or 0 if none is selected.
        /// </summary>
        public int ShowChooseCorrectedDocumentWindow(string sellerName, string sellerNIP, decimal totalGross, decimal totalNet, decimal totalVat, string currency, string foreignDocumentNumber, DateTime purchaseDate, string description)
        {
            int selectedId = 0;
            var editorDoc = FillHeaderAndCandidates(sellerName, sellerNIP, totalGross, totalNet, totalVat, currency, foreignDocumentNumber, purchaseDate, description);
            // This also covers a failed database query, because
            // GetChooseCorrectedDocumentCandidates returns an empty list on any exception.
            if (editorDoc.Candidates.Count == 0)
            {
                return -2;// no candidates for correction
            }

            // The popup gets the stored data and UI metadata for ChooseCorrectedDocument and no
            // data operations service. Its initial data is the XML of the document built above.
            PopupServiceArgs v = new PopupServiceArgs()
            {
                DataMetadata = dataMetadataService.GetDataMetadataXml("ChooseCorrectedDocument"),
                UiMetadata = uIMetadataRepository.GetUIMetadata("ChooseCorrectedDocument"),
                InitialData = editorDoc.Xml,
                PossibleButtons = PossibleResults.OKCancel,
                DataOperationsService = null
            };
            var presentationArgs = new PopupServicePresentationArgs()
            {
                Title = "Korekta faktury zakupowej",
                Width = 800,
                Height = 500,
                WindowType = WindowType.TabWindow,
                IsSingleInstanceWindow = false
            };

            var serviceResult = popupUIService.Show(v, presentationArgs);
            // Any outcome other than OK, such as Cancel or closing the window, yields -1.
            if (serviceResult.OperationResult == MessageResult.OK)
            {
                // Xml must be replaced before the candidates are read; otherwise the selection
                // would come from the preselected state instead of the user's choice.
                editorDoc.Xml = serviceResult.ResultData;
                // FirstOrDefault over int ids gives 0 when no row has IsSelected set.
                selectedId = editorDoc.Candidates.GetItems<CorrectedDocumentCandidateLight>(CorrectedDocumentCandidateLight.Props).Where(x => x.IsSelected).Select(x => x.Id).FirstOrDefault();
            }
            else
            {
                selectedId = -1; // user did not accept, canceled corrected document choice.
            }

            return selectedId;
        }

        public ChooseCorrectedDocument FillHeaderAndCandidates(string sellerName, string sellerNIP, decimal totalGross, decimal totalNet, decimal totalVat, string currency, string foreignDocumentNumber, DateTime purchaseDate, string description)
        {
            var editorDoc = metadataDTOFactory.Create<ChooseCorrectedDocument>("ChooseCorrectedDocument", true);
            // The header is not a stored record; only the candidate rows carry real ids.
            editorDoc.Id.Value = 0;
            editorDoc.ContractorName.Value = sellerName;
            editorDoc.ContractorNIP.Value = sellerNIP;
            editorDoc.ValueGross.Value = totalGross;
            editorDoc.ValueNet.Value = totalNet;
            editorDoc.ValueVat.Value = totalVat;
            editorDoc.Currency.Value = currency;
            editorDoc.ForeignDocumentNumber.Value = foreignDocumentNumber;
            editorDoc.PurchaseDate.Value = purchaseDate;
            editorDoc.Description.Value = description;
            // Only the contractor name and NIP feed the query. The amounts, dates, currency and
            // description only fill the header shown in the popup.
            var candidates = GetChooseCorrectedDocumentCandidates(editorDoc);

            // The first candidate is preselected. For example, three candidates get IsSelected
            // true, false and false in query order.
            var first = true;
            foreach (var candidate in candidates)
            {
                var candidateDoc = editorDoc.Candidates.AddNew<CorrectedDocumentCandidate>(null);

                candidateDoc.IsSelected.Value = first;
                first = false;
                candidateDoc.Id.Value = candidate.Id;
                candidateDoc.DocumentNumber.Value = candidate.DocumentNumber;
                candidateDoc.ForeignDocumentNumber.Value = candidate.ForeignDocumentNumber;
                candidateDoc.ForeignDocumentDate.Value = candidate.ForeignDocumentDate;
                candidateDoc.PurchaseDate.Value = candidate.PurchaseDate;
                candidateDoc.IntroducedDate.Value = candidate.IntroducedDate;
                candidateDoc.ReceiptDate.Value = candidate.ReceiptDate;
                candidateDoc.ValueGross.Value = candidate.ValueGross;
                candidateDoc.ValueNet.Value = candidate.ValueNet;
                candidateDoc.ValueVat.Value = candidate.ValueVat;
                candidateDoc.ContractorName.Value = candidate.ContractorName;
                candidateDoc.DepartmentName.Value = candidate.DepartmentName;

            }

            return editorDoc;
        }

        public List<CorrectedDocumentCandidateDBO> GetChooseCorrectedDocumentCandidates(ChooseCorrectedDocument editorDoc)
        {
            using (var dbContext = tradeDbContextFactory.Create())
            {
                try
                {
                    // ToList runs the query inside the using block. A deferred query would
                    // otherwise be enumerated after the context is disposed. The SqlParameter
                    // names match @name and @nip in the command text.
                    var myCandidates = dbContext.Database.SqlQuery<CorrectedDocumentCandidateDBO>
                                                  ("HM.GetCorrectedDocumentCandidates @name, @nip",
                                                  new SqlParameter("name", SqlDbType.NVarChar) { Value = editorDoc.ContractorName.Value },
                                                  new SqlParameter("nip", SqlDbType.NVarChar) { Value = editorDoc.ContractorNIP.Value }
                                                  ).ToList();
                    return myCandidates;
                }
                catch (Exception)
                {
                    return new List<CorrectedDocumentCandidateDBO>();
                }
            }
        }
    }
}

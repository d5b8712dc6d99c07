/*
 * Shows an information popup when a document's contractor has more than one address, so the user
 * can pick a delivery address other than the default. InformIfNeeded checks three conditions in
 * turn, then builds the popup from stored metadata and XML initial data. If the user continues,
 * the chosen contractor and address name are written into the receiver address of a trade document
 * or the address of an inventory document.
 */
using System.Xml.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Subjects.Interfaces.Contractors.Repositories;


namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
	public class ContractorAddressInfoWithGui : IContractorAddressInfoWithGui
	{
		private readonly IMetadataDTOFactory metadataDTOFactory;
		private readonly IContractorsRepository contractorsRepository;
		private readonly IWorkParametersRepository workParametersRepository;
		private readonly IPopupUIService popupUIService;
		private readonly IDataMetadataService dataMetadataService;
		private readonly IUIMetadataRepository uIMetadataRepository;
		private readonly IContractorPostOfficeAddressesRepository contractorPostOfficeAddressesRepository;

		public ContractorAddressInfoWithGui(
			IMetadataDTOFactory metadataDTOFactory,
			IContractorsRepository contractorsRepository,
			IWorkParametersRepository workParameters,
			IPopupUIService popupUIService,
			IDataMetadataService dataMetadataService,
			IUIMetadataRepository uIMetadataRepository,
			IContractorPostOfficeAddressesRepository contractorPostOfficeAddressesRepository)
		{
			this.metadataDTOFactory = metadataDTOFactory;
			this.contractorsRepository = contractorsRepository;
			this.workParametersRepository = workParameters;
			this.popupUIService = popupUIService;
			this.dataMetadataService = dataMetadataService;
			this.uIMetadataRepository = uIMetadataRepository;
			this.contractorPostOfficeAddressesRepository = contractorPostOfficeAddressesRepository;
		}

		public void InformIfNeeded(BaseDocument doc)
		{
			if (ShouldInform(doc))
			{
				ShowContractorAddressInfo(doc);
			}
		}

		/// <summary>
		/// Conditions combine with short-circuit &amp;&amp;, so the work-parameter and address
		/// repositories are queried only when earlier checks pass. Trade documents related to an
		/// inventory document never show the popup.
		/// </summary>
		private bool ShouldInform(BaseDocument doc)
		{
			bool shouldInform = true;
			if (doc is TradeBaseDocument tradeDoc)
			{
				shouldInform = !tradeDoc.RelatedToInventoryDocument.Value;
			}
			shouldInform = shouldInform && workParametersRepository.ShouldInformAboutDefaultDeliveryAddress();
			shouldInform = shouldInform && contractorPostOfficeAddressesRepository.DoesContractorHasMoreThanOneAddress(doc.ContractorId.Value.Value);
			return shouldInform;
		}

		private void ShowContractorAddressInfo(BaseDocument doc)
		{
			// Data and UI metadata are both loaded under the name ContractorAddressInfo, the same
			// name as the root element of the initial data.
			string dataMetadata = dataMetadataService.GetDataMetadataXml("ContractorAddressInfo");
			string uiMetadata = uIMetadataRepository.GetUIMetadata("ContractorAddressInfo");
			XElement addressName;
			// The preselected address name comes from the receiver for trade documents and from
			// the contractor data for any other document.
			if (doc is TradeBaseDocument tradeDoc)
			{
				addressName = new XElement("ContractorAddressName", tradeDoc.ReceiverData.Address.Name.Value);
			}
			else
			{
				addressName = new XElement("ContractorAddressName", doc.ContractorData.Address.Name.Value);
			}

			XDocument initialData = new XDocument(
				new XElement("ContractorAddressInfo",
				new XElement("MessageType", "Information"),
				new XElement("Message", "Kontrahent posiada zdefiniowane adresy dostaw lub/i oddziały KSeF. Jeżeli chcesz wybrać adres inny niż domyślny przejdź na zakładkę Dane adresowe lub wybierz z listy poniżej:"),
				new XElement("ContractorId", doc.ContractorId.Value.Value),
				addressName
				)
			);

			// The popup offers Continue and Cancel, and only Continue leads to any change to the
			// document.
			PopupServiceArgs popupServiceArgs = new PopupServiceArgs
			{
				DataMetadata = dataMetadata,
				UiMetadata = uiMetadata,
				InitialData = initialData.ToString(),
				PossibleButtons = PrilaDex.Common.Interfaces.PossibleResults.ContinueCancel
			};

			PopupServicePresentationArgs popupPresentationArgs = new PopupServicePresentationArgs
			{
				Title = "Komunikat",
				Width = 425,
				Height = 130,
				WindowType = PrilaDex.Common.Metadata.API.Enums.WindowType.MetadataWindow,
				IsSingleInstanceWindow = false
			};

			PopupServiceResult result = popupUIService.Show(popupServiceArgs, popupPresentationArgs);
			if (result.OperationResult == PrilaDex.Common.Interfaces.MessageResult.Continue)
			{
				// The popup's result data is mapped into a ContractorAddressInfo, so the
				// contractor id used below is the one returned by the popup, not read again from
				// the document.
				var contractorAddress = metadataDTOFactory.CreateFromData<ContractorAddressInfo>(result.ResultData);
				var contractorId = contractorAddress.ContractorId.Value;
				var addressNameStr = contractorAddress.ContractorAddressName.Value;
				// With no contractor id in the result, the document is left as it is.
				if (contractorId.HasValue)
				{
					var contractor = contractorsRepository.GetContractor(contractorId.Value);
					// A trade document is updated only when ShouldUpdateReceiverFromContractor
					// allows it. Otherwise the else-if runs, and it acts only when the document is
					// an InventoryDocument.
					if (doc is TradeBaseDocument tradeDocument && tradeDocument.ShouldUpdateReceiverFromContractor(tradeDocument.ContractorId.Value))
					{
						tradeDocument.SetReceiverAddress(contractor, addressNameStr);
					}
					else if (doc is InventoryDocument invDoc)
					{
						invDoc.SetAddress(contractor, addressNameStr);
					}
				}
			}
		}
	}
}

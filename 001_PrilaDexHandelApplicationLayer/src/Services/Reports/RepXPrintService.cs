/*
 * Prints documents and offers through an optional RepX module, taken as the first IRepXModule
 * registered in the modules container. Document printing does not call that module. It checks that
 * the document's DataXPath offers a "PrintReport" operation, then runs that operation through the
 * main data operations service with the document's XML data and Id. Offer printing and UI commands
 * go straight to the module and do nothing when none is registered.
 */
using System.Linq;
using PrilaDex.App.Interfaces.DTO;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.RepX;
using PrilaDex.Subjects.Interfaces.Contractors.Repositories;

namespace PrilaDex.Handel.ApplicationLayer.Services.Reports
{
	/// <summary>
	/// Serwis do drukowania raportów RepX. Wykona metodę z modułu RepX, jeśli moduł jest dostępny.
	/// </summary>
	public class RepXPrintService : IRepXDocumentPrintService
	{
		private readonly IModulesContainer modulesContainer;

		private readonly IMainDataOperationsService mainDataOperationsService;

		private readonly IMetadataDTOFactory metadataDTOFactory;

		private readonly IServiceFactory serviceFactory;

		public RepXPrintService(IModulesContainer modulesContainer, IServiceFactory serviceFactory, IMainDataOperationsService mainDataOperationsService,
			IMetadataDTOFactory metadataDTOFactory)
		{ 
			this.modulesContainer = modulesContainer;
			this.serviceFactory = serviceFactory;
			this.mainDataOperationsService = mainDataOperationsService;
			this.metadataDTOFactory = metadataDTOFactory;
		}
		
		/// <summary>
		/// True when at least one IRepXModule is registered; otherwise GetPrintUICommand returns
		/// null and the offer methods do nothing.
		/// </summary>
		public bool IsAvailable() => GetRepXImpl() != null;

		public object GetPrintUICommand<T>(string viewName) where T : CardIndexCommandParam
			=> GetRepXImpl()?.GetPrintUICommand<T>(viewName);
		
		public bool PrintDocument(BaseDocument dto)
		{
			if (!IsPrintOperationAvailable(dto.DataXPath.ToString()))
			{
				return false;
			}

			return Print(dto);
		}

		/// <summary>
		/// The empty DTO is created only to learn its DataXPath, so the record is read by id only
		/// when the print operation exists; otherwise nothing is loaded and false is returned.
		/// </summary>
		public bool PrintDocument<T>(int id) where T : BaseDocument
		{
			var dto = metadataDTOFactory.Empty<T>();
			if (IsPrintOperationAvailable(dto.DataXPath.ToString()))
			{
				dto.Read(id);
				return Print(dto);
			}

			return false;
		}

		public bool PrintOffer(int id, string issueBy, int? contractorId, string documentNumber)
		{
			PrilaDex.Subjects.Interfaces.Contractors.DTO.Contractor contractor = null;
			// A missing or non-positive contractor id skips the lookup. The receiver is then an
			// empty string, as it also is when the contractor has no Person.
			if (contractorId.HasValue && contractorId > 0)
			{
				contractor = serviceFactory.Resolve<IContractorsRepository>().GetContractor(contractorId.Value);
			}
			string receiver = contractor?.Person ?? string.Empty;

			IRepXModule module = GetRepXImpl();
			module?.PrintOffer(id, issueBy, receiver, documentNumber);
			// The result only says whether a module existed, not whether the offer was printed.
			return module != null;
		}

		public void PrintOffers(CardIndexCommandParam cardIndexCommandParam)
		{
			GetRepXImpl()?.PrintOffers(cardIndexCommandParam);
		}

		private IRepXModule GetRepXImpl()
		{
			// Resolved on every call, so a module registered later is picked up; when several are
			// registered, the first one wins.
			return modulesContainer.ResolveAll<IRepXModule>().FirstOrDefault();
		}

		private bool IsPrintOperationAvailable(string dataXPath)
		{
			return mainDataOperationsService.GetOperation(dataXPath, "PrintReport") != null;
		}

		private bool Print(BaseDocument dto)
		{
			if (!dto.IsValid())
			{
				return false;
			}

			// Requires dto.Id to have a value, since Value is read for the "Id" parameter.
			ExecuteOperationArgs operationArgs = new ExecuteOperationArgs(dto.DataXPath.ToString(), "PrintReport", dto.MetadataService.GetXmlData())
				.AddParam("Id", dto.Id.Value);
			var result = mainDataOperationsService.ExecuteOperation(operationArgs);
			// Only an explicit CanExecute of false counts as failure; a null result is treated as
			// printed.
			if (result?.CanExecute == false)
			{
				return false;
			}
			return true;
		}
	}
}

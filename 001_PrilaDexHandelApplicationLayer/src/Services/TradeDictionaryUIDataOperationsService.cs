/*
 * Adds an exchange-rate import entry to the drop-down operations for trade dictionary elements and
 * passes every IDataOperationsService call straight to the injected IDropDownOperationsService.
 * The constructor registers the DataXPath and the "ImportExchangeRates" operation on that service,
 * so they appear for every user of it once this class is constructed.
 */
using System.Collections.Generic;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.ApplicationLayer.Services
{
	public class TradeDictionaryUIDataOperationsService : IDataOperationsService
	{
		/// <summary>
		/// Builds a new one-element array, joined with the root path, on each access.
		/// </summary>
		public static IEnumerable<string> DataXPaths => new[] { XPathExtensions.JoinWithRoot("TradeDictionaryElement") };

		private readonly IDropDownOperationsService dataOperationsService;
		private readonly ICardIndexFormsNavigator cardIndexFormsNavigator;

		public TradeDictionaryUIDataOperationsService(
			IDropDownOperationsService dataOperationsService,
			ICardIndexFormsNavigator cardIndexFormsNavigator)
		{
			this.dataOperationsService = dataOperationsService;
			this.cardIndexFormsNavigator = cardIndexFormsNavigator;

			// Each construction appends these entries to the shared service again.
			dataOperationsService.DataXPaths.AddRange(DataXPaths);
			dataOperationsService.Operations.Add(
				new DropDownOperation("ImportExchangeRates", "Importuj", ExecuteImport, new[] { "#ImportExchangeRates" }));
		}

		private OperationResult ExecuteImport(ExecuteOperationArgs operationArgs)
		{
			cardIndexFormsNavigator.OpenForm("Import kursów walutowych");

			// The result values hold true followed by a fixed XML fragment whose Id and
			// CurrencyValue are zero.
			var result = new OperationResult(operationArgs, new List<object> { true, "<UsedElement><Id>0</Id><CurrencyValue>0</CurrencyValue></UsedElement>" });
			// If ResultValues is unset, a new dictionary is created. Otherwise it must already be
			// a Dictionary<string, object>, and Add throws if the "Import kursów walutowych" key
			// is already present.
			if (result.ResultValues == null)
			{
				result.ResultValues = new Dictionary<string, object> { { "Import kursów walutowych", true } };
			}
			else
			{
				((Dictionary<string, object>)result.ResultValues).Add("Import kursów walutowych", true);
			}
			return result;
		}

		public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
            => dataOperationsService.CanExecuteOperation(operationArgs);

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
            => dataOperationsService.ExecuteOperation(operationArgs);

        public IList<DataOperation> GetOperations(string dataXPath)
            => dataOperationsService.GetOperations(dataXPath);

        public DataOperation GetOperation(string dataXPath, string operationName)
            => dataOperationsService.GetOperation(dataXPath, operationName);
    }
}

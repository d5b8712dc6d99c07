/*
 * Provides a single Validation operation for a search column filter form. GetOperations advertises
 * only that operation, for whatever data path is asked about. CanExecuteOperation and
 * ExecuteOperation dispatch on the operation name and return an error result for any other name.
 * Validation builds a SearchFilterForm DTO through the factory and requires at least one active
 * search filter item. If none is active, it adds a warning to the DTO and returns the factory's
 * result so the warning reaches the caller; otherwise it returns a plain OK.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Business.Interfaces.Metadata.DTO;
using PrilaDex.Common.Business.ApplicationLayer.Server;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;

namespace PrilaDex.Common.Business.ApplicationLayer.Server.Contractors.Services
{
    public class SearchColumnFilterDataOperationsService : IDataOperationsService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private const string ValidationOperationName = "Validation";

        public SearchColumnFilterDataOperationsService(IMetadataDTOFactory metadataDTOFactory)
        {
            this.metadataDTOFactory = metadataDTOFactory;
        }

        /// <summary>
        /// Validation can always run; no DTO check happens at this stage.
        /// </summary>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case ValidationOperationName:
                    return Result.CanExecute(operationArgs);
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }
        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case ValidationOperationName:
                    return this.ExecuteValidate(operationArgs);
                default:
                    return this.ExecuteOperationNotImplemented(operationArgs);
            }
        }

        private OperationResult ExecuteValidate(ExecuteOperationArgs args)
        {
            var dto = this.metadataDTOFactory.Create<SearchFilterForm>(args, true);
            // Items are read through the SearchFilterLight view using its Props. An empty filter
            // list also counts as none active and produces the warning.
            if (!dto.SearchFilters.GetItems<SearchFilterLight>(SearchFilterLight.Props).Any(p => p.IsActive))
            {
                dto.AddWarning("Przynajmniej jedna kolumna powinna być zaznaczona.");
                return this.metadataDTOFactory.GetResult(dto, args);
            }

            return Result.Ok(args);
        }

        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            // The error message names both the operation and the data path, and is reported with
            // Error severity.
            return new OperationResult(operationArgs, $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana", MessageSeverity.Error);
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            // The name is looked up in the one-item list from GetOperations, so only Validation
            // can match.
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            // A new list is built on each call, bound to the requested dataXPath.
            return new List<DataOperation>
            {
                new DataOperation(dataXPath, ValidationOperationName),
            };
        }
    }
}

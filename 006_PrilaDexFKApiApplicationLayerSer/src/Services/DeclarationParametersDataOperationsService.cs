/*
 * Serves the DeclarationParameters data path with two operations: New reads the stored parameters
 * and returns them, and Update writes a supplied XML string back through the repository.
 * ExecuteOperation runs inside an OperationContext and dispatches by operation name, and any other
 * name gets an error result. New also keeps the string form of what it read in an instance field.
 * Update compares the MethodOfCalculatingVATAmountForVIUDO element of the incoming XML with that
 * cached copy to record a telemetry event when the method changes, so Update needs an earlier New
 * on the same instance.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.JPK_SF.Interfaces.Repositories;
using PrilaDex.Common.Application;
using PrilaDex.Common.Interfaces;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Services
{
    public class DeclarationParametersDataOperationsService : IDataOperationsService
    {
        private readonly IDeclarationParametersRepository declarationParametersRepository;
        private readonly ITelemetryService _telemetryService;
        /// <summary>
        /// String form of the parameters read by the last ExecuteNew; Update does not refresh it,
        /// so later updates are compared with that same read.
        /// </summary>
        private string declarationParameters;

        public DeclarationParametersDataOperationsService(IDeclarationParametersRepository declarationParametersRepository,
            ITelemetryService telemetryService)
        {
            this.declarationParametersRepository = declarationParametersRepository;
            _telemetryService = telemetryService;
        }

        /// <summary>
        /// Only "New" and "Update" are allowed, and the result carries a plain true or false.
        /// </summary>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case "New":
                case "Update":
                    return new OperationResult(operationArgs, true);
                default:
                    return new OperationResult(operationArgs, false);
            }
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // The dispatch runs inside the using block, so the context is disposed even when an
            // operation throws.
            using (new OperationContext())
            {
                switch (operationArgs.OperationName)
                {
                    case "New":
                        return ExecuteNew(operationArgs);
                    case "Update":
                        return ExecuteUpdate(operationArgs);
                    default:
                        return ExecuteOperationNotImplemented(operationArgs);
                }
            }
        }

        private OperationResult ExecuteUpdate(ExecuteOperationArgs operationArgs)
        {
            // This local hides the cached field: it holds the incoming XML, while
            // SaveTelemetryTrack reads the field for the old value.
            var declarationParameters = operationArgs.Data.ToString();
            // Telemetry is recorded before the save, so a change is tracked even if the repository
            // update then fails, and a parse failure here stops the save.
            SaveTelemetryTrack(declarationParameters);
            declarationParametersRepository.UpdateDeclarationParameters(declarationParameters);
            return new OperationResult(operationArgs, true);
        }

        private OperationResult ExecuteNew(ExecuteOperationArgs operationArgs)
        {
            // Caching the string here is what gives a later Update its old value to compare
            // against.
            var declarationParametersForEntity = declarationParametersRepository.ReadDeclarationParameters();
            declarationParameters = declarationParametersForEntity.ToString();
            return new OperationResult(operationArgs, declarationParametersForEntity);
        }

        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            // Returns an Error-severity result whose message names the requested operation.
            return new OperationResult(operationArgs, "Operacja '" + operationArgs.OperationName + "' nie jest zaimplementowana", MessageSeverity.Error, null);
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        /// <summary>
        /// Builds a fresh list on each call with the same two operation names that
        /// CanExecuteOperation accepts.
        /// </summary>
        public IList<DataOperation> GetOperations(string dataXPath)
        {
            return new List<DataOperation>
            {
                new UIDataOperationExt(dataXPath, "New", "Nowy"),
                new UIDataOperationExt(dataXPath, "Update", "Zapisz")
            };
        }

        /// <summary>
        /// Recomputed on each access; it lists the single path this service handles.
        /// </summary>
        public static IList<string> DataXPaths => new[]
        {
            XPathExtensions.JoinWithRoot("DeclarationParameters"),
        };

        private void SaveTelemetryTrack(string newDeclarationParameters)
        {
            // Both strings must parse as XML with a MethodOfCalculatingVATAmountForVIUDO child:
            // XElement.Parse throws on a null or malformed string, and a missing element makes
            // .Value throw NullReferenceException.
            var newMethodOfCalculatingVATAmountForVIUDO = XElement.Parse(newDeclarationParameters)
                .Element("MethodOfCalculatingVATAmountForVIUDO").Value;
            var oldMethodOfCalculatingVATAmountForVIUDO = XElement.Parse(declarationParameters)
                .Element("MethodOfCalculatingVATAmountForVIUDO").Value;
            // Values are compared as exact strings, so a difference only in whitespace or letter
            // case still counts as a change.
            if (newMethodOfCalculatingVATAmountForVIUDO != oldMethodOfCalculatingVATAmountForVIUDO)
            {
                var telemetryProps = new Dictionary<string, string>
                {
                    {"Operation", "Change"}
                };
                // Sends a single event with the property Operation=Change and a null third
                // argument.
                _telemetryService.TrackPageView($"Zmiana metody wyliczania VAT dla VIU-DO", telemetryProps, null);
            }
        }
    }
}

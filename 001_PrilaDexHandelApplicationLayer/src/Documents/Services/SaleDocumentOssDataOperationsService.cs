/*
 * Keeps a sale document's OSS delivery country in step with its contractor when the document falls
 * under the OSS procedure. ValueChanged is the only operation offered. ExecuteValueChanged builds
 * a SaleDocument from the arguments and acts only when the changed field is the contractor id or
 * the contractor address country. It then calls SetDeliveryCountry, which picks a two-letter
 * country shortcut and stores the matching country id. The shortcut comes from the tax number
 * prefix when that starts with two letters, and from the address country otherwise. Any other
 * operation name gets a warning result.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class SaleDocumentOssDataOperationsService : IDataOperationsService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IDocumentTypeRepository documentTypeRepository;
        private readonly ICountryRepository countryRepository;

        public SaleDocumentOssDataOperationsService(IMetadataDTOFactory metadataDTOFactory, IDocumentTypeRepository documentTypeRepository, ICountryRepository countryRepository)
        {
            this.metadataDTOFactory = metadataDTOFactory;
            this.documentTypeRepository = documentTypeRepository;
            this.countryRepository = countryRepository;
        }

        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // A null OperationParams or a null value under "IsEdited" counts as not edited, so
            // ValueChanged is then reported as not executable.
            bool isEdited = (bool?)operationArgs.OperationParams?["IsEdited"] ?? false;
            if (operationArgs.OperationName == CRUDOperations.ValueChanged)
            {
                return new OperationResult(operationArgs, isEdited);
            }

            return ExecuteOperationNotImplemented(operationArgs);
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            if (operationArgs.OperationName == CRUDOperations.ValueChanged)
            {
                return ExecuteValueChanged(operationArgs);
            }
            return ExecuteOperationNotImplemented(operationArgs);
        }

        /// <summary>
        /// Searches the one-entry list from GetOperations, so any name other than ValueChanged
        /// gives null.
        /// </summary>
        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            return GetOperations(dataXPath)
                .FirstOrDefault(x => x.OperationName == operationName);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            return new List<DataOperation>
            {
                new DataOperation(dataXPath, CRUDOperations.ValueChanged, null) { ExecutionPriority = -100 }
            };
        }

        /// <summary>
        /// Lists the document root path and the contractor's address path, and builds a new array
        /// on each read.
        /// </summary>
        public static IList<string> DataXPaths => new[]
        {
            XPathExtensions.JoinWithRoot(nameof(SaleDocument)),
            XPathExtensions.JoinWithRoot(nameof(SaleDocument), nameof(SaleDocument.ContractorData), "Address")
        };

        private OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs)
        {
            SaleDocument saleDocument = metadataDTOFactory.Create<SaleDocument>(operationArgs, true);

            var result = new OperationResult(operationArgs);

            // Without an event parameter of type ExecuteEventOperationParams, the bare result is
            // returned and the built document is not written back.
            if (operationArgs.OperationParams.TryGetValue(ExpressionOperations.EventParam, out var eventParams))
            {
                var paramsObj = eventParams as ExecuteEventOperationParams;
                if (paramsObj != null)
                {
                    string fieldPath = paramsObj.FieldPath;
                    if (saleDocument.ContractorId.IsField(fieldPath) || saleDocument.ContractorData.Address.Country.IsField(fieldPath))
                    {
                        SetDeliveryCountry(saleDocument);
                    }
                    else
                    {
                        // Edits to any other field leave the document untouched and skip
                        // GetResult.
                        return result;
                    }
                    // Writes the document, including the new OssDeliveryCountryId, back into the
                    // operation result.
                    return metadataDTOFactory.GetResult(saleDocument, result.OperationArgs, result.ResultValues);
                }
            }
            return result;
        }

        public void SetDeliveryCountry(SaleDocument saleDocument)
        {
            // Documents not under the OSS procedure keep their current delivery country.
            if (!saleDocument.IsOssProcedure.Value)
            {
                return;
            }
            var nip = saleDocument.ContractorData?.NIP?.Value ?? string.Empty;
            string countryShortcut;

            // Only the first two characters must be letters. For example, NIP "DE123456789" gives
            // shortcut "DE", while "1234567890" or a missing NIP (empty string) falls back to the
            // address country.
            if (System.Text.RegularExpressions.Regex.IsMatch(nip, @"^[a-zA-Z][a-zA-Z].*$"))
            {
                countryShortcut = nip.Substring(0, 2);
            }
            else
            {
                // When ContractorData or Address is null, the shortcut becomes null.
                countryShortcut = saleDocument.ContractorData?.Address?.Country.Value;
            }
            // If the repository finds no country for the shortcut, the delivery country id is
            // cleared to null.
            saleDocument.OssDeliveryCountryId.Value = this.countryRepository.GetByShortcut(countryShortcut)?.Id;
        }

        private bool CheckIsOssDocumentType(string documentTypeShortcut)
        {
            if (string.IsNullOrEmpty(documentTypeShortcut))
            {
                // An empty shortcut is rejected with the same exception as a null one.
                throw new System.ArgumentNullException(nameof(documentTypeShortcut));
            }
            // An unknown document code counts as not OSS.
            return documentTypeRepository.GetByDocumentCode(documentTypeShortcut)?.IsOssProcedure ?? false;
        }


        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            // Returns a warning-level result whose message names the operation and the data path.
            return new OperationResult(operationArgs, $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana", MessageSeverity.Warning);
        }
    }
}

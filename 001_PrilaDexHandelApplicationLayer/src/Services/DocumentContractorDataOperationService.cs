/*
 * Offers two contractor lookups for the DocumentContractorData root, one against GUS and one
 * against the KAS taxpayer register, both keyed by the contractor's NIP and served by the
 * contractors synchronization service. GetOperations and GetOperation list the lookups for the
 * root path, and CanExecuteOperation passes the "IsEdited" flag along with them. ExecuteOperation
 * does nothing for unedited data and otherwise sends the call to one of the two search methods.
 * Each search builds the contractor DTO from the operation arguments, fetches taxpayer data and
 * copies its name and address onto the DTO, then returns it through the factory's GetResult. A
 * failed lookup becomes an Error result, and an unknown operation name becomes a not-implemented
 * error.
 */
using PrilaDex.Common.Metadata.API;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Subjects.Interfaces.Contractors.DTO;
using PrilaDex.Subjects.Interfaces.Contractors.Services;
using PrilaDex.Subjects.Interfaces.TaxPayer.DTO;
using PrilaDex.Subjects.Interfaces.TaxPayer.Enums;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PrilaDex.Handel.ApplicationLayer.Services
{
    public class DocumentContractorDataOperationService : IDataOperationsService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IContractorsSynchronizationService contractorsSynchronizationService;

        /// <summary>
        /// These two names are matched in both switches, published by GetOperations and used to
        /// build DataXPaths, so renaming one means changing all of these places together.
        /// </summary>
        private const string SearchDataInGusCommand = "SearchDataInGUS";
        private const string SearchDataInKasCommand = "SearchDataInKAS";

        public DocumentContractorDataOperationService(
            IMetadataDTOFactory metadataDTOFactory,
            IContractorsSynchronizationService contractorsSynchronizationService)
        {
            this.metadataDTOFactory = metadataDTOFactory;
            this.contractorsSynchronizationService = contractorsSynchronizationService;
        }


        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // Falls back to false when OperationParams is null or its "IsEdited" entry is null;
            // both known commands hand this flag to their result.
            bool isEdited = (bool?)(((Dictionary<string, object>)operationArgs.OperationParams)?["IsEdited"]) ?? false;

            switch (operationArgs.OperationName)
            {
                case SearchDataInGusCommand:
                case SearchDataInKasCommand:
                    return new OperationResult(operationArgs, isEdited);
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            bool isEdited = (bool?)(((Dictionary<string, object>)operationArgs.OperationParams)?["IsEdited"]) ?? false;

            // Unedited data returns a false result before any lookup, so no external service is
            // called.
            if (!isEdited)
                return new OperationResult(operationArgs, false);


            switch (operationArgs.OperationName)
            {
                case SearchDataInGusCommand:
                    return SearchDataInGus(operationArgs);
                case SearchDataInKasCommand:
                    return SearchDataInKas(operationArgs);
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }

        }

        private OperationResult SearchDataInGus(ExecuteOperationArgs operationArgs)
        {
            var contractor = this.metadataDTOFactory.Create<DocumentContractorData>(operationArgs, true);
            var nip = contractor.NIP.Value;
            // A null or empty NIP skips the lookup, and the DTO built from the arguments comes
            // back through GetResult unchanged.
            if (!string.IsNullOrEmpty(nip))
            {
                var (contractorData,error) = this.SearchDataOutside(nip, TaxPayerIdType.NIP, true);
                // A non-empty error means no data came back; the built DTO is dropped and only the
                // message is returned, with Error severity.
                if (!string.IsNullOrEmpty(error))
                {
                    return new OperationResult(operationArgs, error, MessageSeverity.Error);
                }

                if (contractorData != null)
                {
                    this.ApplyContractorData(contractor, contractorData);
                }
            }

            return this.metadataDTOFactory.GetResult(contractor, operationArgs);
        }

        /// <summary>
        /// Same flow as SearchDataInGus, except that searchFromGus is false, which sends the query
        /// to the taxpayer register.
        /// </summary>
        private OperationResult SearchDataInKas(ExecuteOperationArgs operationArgs)
        {
            var contractor = this.metadataDTOFactory.Create<DocumentContractorData>(operationArgs, true);
            var nip = contractor.NIP.Value;
            if (!string.IsNullOrEmpty(nip))
            {
                var (contractorData, error) = this.SearchDataOutside(nip, TaxPayerIdType.NIP, false);
                if (!string.IsNullOrEmpty(error))
                {
                    return new OperationResult(operationArgs, error, MessageSeverity.Error);
                }

                if (contractorData != null)
                {
                    this.ApplyContractorData(contractor, contractorData);
                }
            }

            return this.metadataDTOFactory.GetResult(contractor, operationArgs);
        }

        /// <summary>
        /// Returns exactly one populated half: (data, null) on success or (null, message) on
        /// failure; the source phrase names the queried source in the messages.
        /// </summary>
        private (TaxPayerDataDTO, string) SearchDataOutside(string key, TaxPayerIdType type, bool searchFromGus)
        {
            var source = searchFromGus ? "w bazie GUS" : "w rejestrze podatników KAS";

            var taxPayerId = new TaxPayerId(type, key);
            var result = searchFromGus
                ? contractorsSynchronizationService.GetContractorDataFromGUS(taxPayerId)
                : contractorsSynchronizationService.GetContractorDataFromTaxPayerRegistry(taxPayerId, System.DateTime.Now);

            // A null result and a result with null ResultData both count as failure. The message
            // is never empty, because either ErrorMessage or the not-found line is always
            // appended. For example, ErrorCode set with an empty ErrorMessage gives the
            // start-failure line followed by the not-found line, so the callers' IsNullOrEmpty
            // check catches every failure.
            if (result?.ResultData == null)
            {

                StringBuilder errorMessage = new StringBuilder();

                if (!string.IsNullOrEmpty(result?.ErrorCode))
                {
                    errorMessage.AppendLine($"Nie udało się uruchomić modułu pobierania danych kontrahenta {source}.");
                }

                if (!string.IsNullOrEmpty(result?.ErrorMessage))
                {
                    errorMessage.AppendLine((result?.ErrorMessage));
                }
                else
                {
                    errorMessage.AppendLine($"Nie znaleziono danych kontrahenta {source}.");
                }


                return (null, errorMessage.ToString());
            }

            return (result.ResultData, null);

        }

        private void ApplyContractorData(DocumentContractorData contractor, TaxPayerDataDTO payerData)
        {
            if (payerData != null)
            {
                // The "== true" comparison also treats a null Addresses list as having no address.
                if (payerData.Addresses?.Any() == true)
                {
                    // Prefers the first entry whose Address text is non-null and otherwise takes
                    // the first entry. All seven fields are overwritten, including with nulls from
                    // that entry.
                    TaxPayerAddressDTO taxPayerAddress = payerData.Addresses.FirstOrDefault(x => x.Address != null) ?? payerData.Addresses.First();
                    contractor.Address.ApartmentNo.Value = taxPayerAddress.ApartmentNumber;
                    contractor.Address.Country.Value = taxPayerAddress.CountryCode;
                    contractor.Address.HouseNo.Value = taxPayerAddress.HouseNumber;
                    contractor.Address.Place.Value = taxPayerAddress.City;
                    contractor.Address.PostalCode.Value = taxPayerAddress.PostalCode;
                    contractor.Address.Street.Value = taxPayerAddress.Street;
                    contractor.Address.Name.Value = taxPayerAddress.Address;
                }
            }
            // The name is copied whether or not any address was applied.
            contractor.Name.Value = payerData.Name;
        }

        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(
                operationArgs,
                $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana",
                MessageSeverity.Error);
        }

        /// <summary>
        /// Only the exact root path gets operations, KAS first and then GUS, each with both display
        /// modes; any other path gets an empty list.
        /// </summary>
        public IList<DataOperation> GetOperations(string dataXPath)
        {
            var result = new List<DataOperation>();
            var root = nameof(DocumentContractorData);
            var displayModes = new[] { "BuildIn", "WithUI" };

            if (dataXPath == XPathExtensions.JoinWithRoot(root))
            {
                result.AddRange(new[]
                {
                    new DataOperation(dataXPath, SearchDataInKasCommand, displayModes),
                    new DataOperation(dataXPath, SearchDataInGusCommand, displayModes),
                });
            }

            return result;
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            // CRUD names return null without any lookup; any other name is searched among the
            // operations that GetOperations lists for the path.
            if (!CRUDOperations.IsCRUD(operationName))
            {
                return this.GetOperations(dataXPath).GetOperationByName(operationName);
            }

            return null;
        }

        /// <summary>
        /// Lists the root path plus one path per command; each read builds a new array.
        /// </summary>
        public static IList<string> DataXPaths => new string[]
        {
            XPathExtensions.JoinWithRoot(nameof(DocumentContractorData)),
            XPathExtensions.JoinWithRoot(nameof(DocumentContractorData), SearchDataInKasCommand),
            XPathExtensions.JoinWithRoot(nameof(DocumentContractorData), SearchDataInGusCommand)
        };
    }
}

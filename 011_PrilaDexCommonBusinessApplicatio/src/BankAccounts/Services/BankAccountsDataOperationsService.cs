/*
 * Handles value-changed events on a contractor's bank account list. When an account number
 * changes, it looks up the bank name and SWIFT/BIC code for that number and writes them into the
 * matching bank account entry. CanExecuteOperation and ExecuteOperation accept only data paths
 * ending in "BankAccounts" with the "ValueChanged" operation, and return a not-implemented error
 * result for anything else. ExecuteValueChanged narrows events to AccountNo edits, then
 * ExecuteGetBankNameFromAccountNo fills a Contractor DTO built from the operation arguments and
 * returns it through the DTO factory.
 */
using PrilaDex.Common.Business.Interfaces.Metadata.DTO;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using Symfonia.Common.Subjects.BankingInfos;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PrilaDex.Common.Business.ApplicationLayer.Server.BankAccounts.Services
{
    public class BankAccountsDataOperationsService : IDataOperationsService
    {
        private readonly IDataToValuesService dataToValuesService;
        private readonly IMetadataDTOFactory metadataDTOFactory;

        public BankAccountsDataOperationsService(
            /* Services */
            IDataToValuesService dataToValuesService,
            IMetadataDTOFactory metadataDTOFactory)
        {
            this.dataToValuesService = dataToValuesService;
            this.metadataDTOFactory = metadataDTOFactory;
        }

        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // Path check comes before the operation switch, so a "ValueChanged" on any other data
            // path still yields the not-implemented error.
            if (!operationArgs.DataXPath.EndsWith("BankAccounts"))
            {
                return ExecuteOperationNotImplemented(operationArgs);
            }

            switch (operationArgs.OperationName)
            {
                case "ValueChanged":
                    return new OperationResult(operationArgs, true);
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            if (!operationArgs.DataXPath.EndsWith("BankAccounts"))
            {
                return ExecuteOperationNotImplemented(operationArgs);
            }

            switch (operationArgs.OperationName)
            {
                case "ValueChanged":
                    return this.ExecuteValueChanged(operationArgs);
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        private OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs)
        {
            // A missing key or a value of another type both give null here; the null check below
            // relies on this.
            var eventParams = operationArgs.OperationParams.ContainsKey("EventParams") ? operationArgs.OperationParams["EventParams"] as ExecuteEventOperationParams : null;

            if (null == eventParams)
            {
                // A null-valued result means nothing to change; it is not an error.
                return new OperationResult(operationArgs, null);
            }

            // The comparison is ordinal and case-sensitive, so only the exact field name
            // "BankAccounts" proceeds.
            if (!string.Equals(eventParams.FieldName, "BankAccounts"))
            {
                return new OperationResult(operationArgs, null);
            }

            if (eventParams.FieldPath.EndsWith("AccountNo"))
            {
                return this.ExecuteGetBankNameFromAccountNo(operationArgs, eventParams);
            }
            return new OperationResult(operationArgs, null);
        }


        public IList<DataOperation> GetOperations(string dataXPath)
        {
            List<DataOperation> result = new List<DataOperation>();

            // Only "ValueChanged" is advertised, which matches the single case handled by both
            // operation methods.
            result.AddRange(new Collection<DataOperation>()
            {
                new DataOperation(dataXPath, "ValueChanged", "BuildIn")
            });

            return result;
        }

        private OperationResult ExecuteGetBankNameFromAccountNo(ExecuteOperationArgs operationArgs, ExecuteEventOperationParams eventParams)
        {
            Symfonia.Common.Defs.IResult result1;
            string bankName;
            Symfonia.Common.Defs.IResult result2;
            string bankCode;
            // A non-string NewValue becomes null here and is passed on to both lookups as is.
            string accountNoStr = eventParams.NewValue as string;
            result1 = FBankingInfos.GetBankNameFromAccountNo(accountNoStr, out bankName);
            result2 = FBankingInfos.GetSwiftBicFromAccountNo(accountNoStr, out bankCode);
            // The DTO is built and returned when at least one lookup gives a non-empty value, so a
            // found SWIFT/BIC code is written even when no bank name is found.
            if (result1.Success && !string.IsNullOrEmpty(bankName)
             || result2.Success && !string.IsNullOrEmpty(bankCode))
            {
                Contractor contr = this.metadataDTOFactory.Create<Contractor>(operationArgs, true);
                // Takes the one-based row number from the path; for
                // "/Contractor/BankAccounts[2]/AccountNo" the text before the last '/' is
                // "/Contractor/BankAccounts[2]", the part from the last '[' is "[2]", and trimming
                // the brackets leaves "2".
                var indexStr = eventParams.FieldPath.Substring(0, eventParams.FieldPath.LastIndexOf('/')).Substring(eventParams.FieldPath.LastIndexOf('[')).Trim(new char[] { '[', ']' });
                // Shifts to a zero-based index for Get, so row "2" becomes 1; a non-numeric row
                // text makes Convert.ToInt32 throw.
                var index = System.Convert.ToInt32(indexStr) - 1;
                // Each field is written only when its own lookup succeeded with a non-empty value,
                // so a failed lookup leaves the existing value unchanged.
                if (result1.Success && !string.IsNullOrEmpty(bankName))
                    contr.BankAccounts.Get<BankAccount>(index).BankName.Value = bankName;
                if (result2.Success && !string.IsNullOrEmpty(bankCode))
                    contr.BankAccounts.Get<BankAccount>(index).SwiftBicNumber.Value = bankCode;
                return this.metadataDTOFactory.GetResult(contr, operationArgs);
            }
            return new OperationResult(operationArgs, null);
        }

        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            // Gives an Error-severity result whose message names the requested operation and data
            // path.
            return new OperationResult(operationArgs, "Operacja '" + operationArgs.OperationName + "' dla danych '" + operationArgs.DataXPath + "' nie jest zaimplementowana", MessageSeverity.Error, null);
        }

        public static IList<string> GetDataXPathsFor(string dataXPath)
        {
            // Yields one path: the "BankAccounts" node joined under the given root path.
            return new string[] { XPathExtensions.JoinWithRoot(dataXPath, "BankAccounts") };
        }

        public PrilaDex.Common.Metadata.API.DTO.DataOperation GetOperation(string dataXPath, string operationName)
        {
            // CRUD operation names return null rather than a lookup, so GetOperations is consulted
            // only for names that are not CRUD.
            if (CRUDOperations.IsCRUD(operationName))
                return null;
            else
                return GetOperations(dataXPath).GetOperationByName(operationName);
        }
    }
}

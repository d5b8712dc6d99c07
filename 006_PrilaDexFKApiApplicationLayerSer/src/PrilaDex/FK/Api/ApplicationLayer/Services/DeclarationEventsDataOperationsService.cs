/*
 * Adds a ValueChanged operation for rows under PartF of the VAT_UE and VAT_UEK declarations that
 * keeps two row fields mutually exclusive. ExecuteValueChanged acts only when the changed field is
 * VATIdentNumber2 or ReturnDisplacement. It reads the root and row element names from the field
 * path into instance properties, takes the row index from the path, and passes both to
 * ValidateReturnDisplacement. That method returns a map from full field XPaths to new values.
 * Turning ReturnDisplacement on clears VATIdentNumber2, and entering a non-blank VATIdentNumber2
 * turns ReturnDisplacement off.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.FK.Api.ApplicationLayer.Services
{
    public class DeclarationEventsDataOperationsService : IDataOperationsService
    {
        private readonly IDataToValuesService dataToValuesService;

        /// <summary>
        /// A new two-element list is built on every access, pointing at PartF under each
        /// declaration root.
        /// </summary>
        public static IList<string> DataXPaths => new[] { XPathExtensions.JoinWithRoot("VAT_UE_Declaration", "PartF"), XPathExtensions.JoinWithRoot("VAT_UEK_Declaration", "PartF") };

        /// <summary>
        /// Written by SetRootElement and read by ValidateReturnDisplacement, so SetRootElement must
        /// run first within the same call.
        /// </summary>
        private string RootElement { get; set; }

        private string DataElement { get; set; }

        public DeclarationEventsDataOperationsService(IDataToValuesService dataToValuesService) => this.dataToValuesService = dataToValuesService;

        private void SetRootElement(string path)
        {
            // For a path shaped like "/VAT_UE_Declaration/PartF/Row[2]/ReturnDisplacement", the
            // parts are "", "VAT_UE_Declaration", "PartF", "Row", "2]" and "ReturnDisplacement",
            // so index 1 is the root and index 3 is the row element.
            var parts = path.Split('/', '[');

            // Paths with fewer than five parts leave both properties unchanged, holding whatever
            // an earlier call set.
            if (parts.Length >= 5)
            {
                RootElement = parts[1];
                DataElement = parts[3];
            }
        }

        private OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs) =>
            new OperationResult(operationArgs, $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana", MessageSeverity.Error);

        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // ValueChanged is the only operation handled; any other name gets an error result.
            if (operationArgs.OperationName == "ValueChanged")
            {
                return CanExecuteValueChanged(operationArgs);
            }

            return ExecuteOperationNotImplemented(operationArgs);
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            if (operationArgs.OperationName == "ValueChanged")
            {
                return ExecuteValueChanged(operationArgs);
            }

            return ExecuteOperationNotImplemented(operationArgs);
        }

        public IList<DataOperation> GetOperations(string dataXPath) =>
            new List<DataOperation>
            {
                new UIDataOperationExt(dataXPath, "ValueChanged", "ValueChanged", "", null, "BuildIn")
            };

        /// <summary>
        /// CRUD operation names always give null; any other name is looked up in the one-entry list
        /// from GetOperations.
        /// </summary>
        public DataOperation GetOperation(string dataXPath, string operationName) =>
            CRUDOperations.IsCRUD(operationName) ? null : GetOperations(dataXPath).GetOperationByName(operationName);

        private OperationResult CanExecuteValueChanged(ExecuteOperationArgs operationArgs)
        {
            // Returns the false flag whatever the arguments are.
            return new OperationResult(operationArgs, false);
        }

        private OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs)
        {
            string rowNumber;
            try
            {
                // A missing key or a value of another type leaves eventParams null, so the next
                // line throws and the catch below returns an error result.
                var eventParams = operationArgs.OperationParams.ContainsKey("EventParams") ? operationArgs.OperationParams["EventParams"] as ExecuteEventOperationParams : null;

                if (eventParams.FieldPath.EndsWith("VATIdentNumber2") || eventParams.FieldPath.EndsWith("ReturnDisplacement"))
                {
                    this.SetRootElement(eventParams.FieldPath);
                    var row = eventParams.FieldPath.Parent();
                    // The parent path "/Root/PartF/Row[2]" gives "2]" after the first '[', and
                    // dropping the last character leaves "2".
                    rowNumber = row.Substring(row.IndexOf("[") + 1);
                    rowNumber = rowNumber.Substring(0, rowNumber.Length - 1);

                    // int.Parse throws on a non-numeric index, and that exception also ends up in
                    // the catch.
                    return ValidateReturnDisplacement(operationArgs, eventParams, int.Parse(rowNumber));
                }
                else
                {
                    return new OperationResult(operationArgs);
                }                
            }
            catch (Exception ex)
            {
                // Every exception, including XML parsing failures in ValidateReturnDisplacement,
                // becomes an error result carrying the exception message.
                return new OperationResult(operationArgs, ex.Message, MessageSeverity.Error);
            }
        }

        protected OperationResult ValidateReturnDisplacement(ExecuteOperationArgs operationArgs, ExecuteEventOperationParams eventParams, int rowNumber)
        {
            var results = new Dictionary<string, object>();

            var data = operationArgs.Data.ToString();
            // Parsing throws if the data is not XML, and the chained Element calls throw if the
            // root, PartF or row element is absent.
            var xmlData = System.Xml.Linq.XDocument.Parse(data)
                .Element(this.RootElement)
                .Element("PartF")
                .Element(this.DataElement);

            if (eventParams.FieldPath.EndsWith("ReturnDisplacement")) {
                // A null value converts to false, the strings "true"/"false" are parsed, and any
                // other string throws FormatException.
                var returnDisplacement = Convert.ToBoolean(eventParams.NewValue);

                // The clear is added before the flag, and the flag is then stored as "True" or
                // "False".
                if (returnDisplacement)
                    results.Add(XPathExtensions.Join(XPathExtensions.Root, this.RootElement, "PartF", $"{DataElement}[{rowNumber}]", "VATIdentNumber2"), string.Empty);

                results.Add(XPathExtensions.Join(XPathExtensions.Root, this.RootElement, "PartF", $"{DataElement}[{rowNumber}]", "ReturnDisplacement"), returnDisplacement.ToString());

                return new OperationResult(operationArgs, results);
            } else if (eventParams.FieldPath.EndsWith("VATIdentNumber2")) {
                var vatIdentNumber2 = eventParams.NewValue.ToString();

                results.Add(XPathExtensions.Join(XPathExtensions.Root, this.RootElement, "PartF", $"{DataElement}[{rowNumber}]", "VATIdentNumber2"), vatIdentNumber2);

                // An empty or whitespace value is written back without touching
                // ReturnDisplacement.
                if (!string.IsNullOrWhiteSpace(vatIdentNumber2))
                    results.Add(XPathExtensions.Join(XPathExtensions.Root, this.RootElement, "PartF", $"{DataElement}[{rowNumber}]", "ReturnDisplacement"), false.ToString());

                return new OperationResult(operationArgs, results);
            }

            return new OperationResult(operationArgs);
        }
    }
}

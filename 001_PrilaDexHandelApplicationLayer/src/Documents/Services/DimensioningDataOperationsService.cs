using PrilaDex.Users.Interfaces.Services;
using PrilaDex.Common.Metadata.API.Constants;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    /// <summary>
    /// Dimension operations for the document roots listed in DataXPaths. Each handler returns the
    /// document through the metadata factory even when no dimensioning service is found for the
    /// path.
    /// </summary>
    public class DimensioningDataOperationsService : IDataOperationsService
    {
        readonly IMetadataDTOFactory metadataDTOFactory;
        readonly IDimensioningService dimensioningService;
        readonly ILpService lpService;
        private readonly ILoginService _loginService;

        public DimensioningDataOperationsService(IMetadataDTOFactory metadataDTOFactory, IDimensioningService dimensioningService, ILpService lpService, ILoginService loginService)
        {
            this.metadataDTOFactory = metadataDTOFactory;
            this.dimensioningService = dimensioningService;
            this.lpService = lpService;
            _loginService = loginService;
        }

        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // Null or absent parameters yield false. A missing "IsEdited" key in a non-null
            // dictionary throws instead, and any non-dictionary params fail the cast.
            bool isEdited = ((bool?)((Dictionary<string, object>)operationArgs.OperationParams)?["IsEdited"]).GetValueOrDefault();
            switch (operationArgs.OperationName)
            {
                case "Validation":
                case "Update":
                case "UpdateWithoutValidation":
                case "LeaveInBuffer":
                case "BeforeIssueValidation":
                    // Saving and validation run only for edited documents; unedited ones get a
                    // false result.
                    return new OperationResult(operationArgs, isEdited);
                case "ShowPositionsDimensions":
                    return new OperationResult(operationArgs, true);
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, BaseDocumentMessages.OperationNotImplementedMessage(operationArgs.OperationName, operationArgs.DataXPath), MessageSeverity.Warning);
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            var doc = metadataDTOFactory.Create<BaseDocument>(operationArgs, true);
            switch (operationArgs.OperationName)
            {
                case "Update":
                case "UpdateWithoutValidation":
                case "LeaveInBuffer":
                    return UpdateDimensions(operationArgs, doc);
                case "Validation":
                    return Validate(operationArgs, doc);
                case "BeforeIssueValidation":
                case "ShowPositionsDimensions":
                    return InitDimensionsValues(operationArgs, doc);
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        private OperationResult UpdateDimensions(ExecuteOperationArgs operationArgs, BaseDocument doc)
        {
            var documentDimensioningService = dimensioningService.GetDimensioningHMService(operationArgs.DataXPath);
            if (documentDimensioningService !=  null)
            {
                // A changed department first replaces the cost dimensions with the new
                // department's defaults. The items are updated only after that, so they see the
                // overwritten values.
                if(IsDepartmentChanged(operationArgs, doc))
                {
                    documentDimensioningService.OverwriteMpkWithDefaultValue(doc.Id.Value, _loginService.CurrentUser.Id, doc.DepartmentId.Value);
                }
                documentDimensioningService.UpdateDocumentItems(doc.Id.Value);
            }
            
            return metadataDTOFactory.GetResult(doc, operationArgs);
        }

        private bool IsDepartmentChanged(ExecuteOperationArgs operationArgs, BaseDocument doc)
        {
            // The caller must supply the department id from before editing. doc.DepartmentId.Value
            // throws when the document has no department.
            int initialDepartmentId = operationArgs.GetParam<int>("InitialDepartmentId");
            int departmentId = doc.DepartmentId.Value;
            return initialDepartmentId !=  departmentId;
        }

        private OperationResult Validate(ExecuteOperationArgs operationArgs, BaseDocument doc)
        {
            var documentDimensioningService = dimensioningService.GetDimensioningHMService(operationArgs.DataXPath);
            if(documentDimensioningService != null)
            {
                // Dimension values are initialised before validation so that the items are checked
                // against current values.
                dimensioningService.InitDimensionsValues(doc);
                var validationResults = documentDimensioningService.ValidateDocumentItems(doc.Id.Value);
                if(validationResults.HasErrors || validationResults.HasWarnings)
                {
                    var documentPositions = doc.DocumentPositions.GetItems<BasePositionLight>(BasePositionLight.Props);
                    // One position can produce several results, so ids are deduplicated to add a
                    // single error per position.
                    var itemIdsWithError = validationResults.Select(r => r.DocumentItemId).Distinct();
                    foreach (var itemId in itemIdsWithError)
                    {
                        // First throws if a result refers to an item missing from the document's
                        // positions.
                        var docPosition = documentPositions.First(p => p.Id == itemId);
                        // The position's ordinal number is computed against all positions, so the
                        // message names the line the user sees.
                        var lp = lpService.GetLp(docPosition, documentPositions);
                        docPosition.GetXSourceRow<BasePosition>().AddError(BaseDocumentMessages.PositionMandatoryDimensionMissingMessage(lp));
                    }
                }
            }
            
            return metadataDTOFactory.GetResult(doc, operationArgs);
        }

        private OperationResult InitDimensionsValues(ExecuteOperationArgs operationArgs, BaseDocument doc)
        {
            // Unlike the other handlers, this runs without looking up a dimensioning service for
            // the path.
            dimensioningService.InitDimensionsValues(doc);
            return metadataDTOFactory.GetResult(doc, operationArgs);
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            var ret = new List<DataOperation>();
            // Unknown paths get an empty list, so GetOperation finds nothing for them.
            if (DataXPaths.Contains(dataXPath))
            {
                // The save operations have priority -1000, the display operation 100, and
                // validations the default. This orders them against other services' operations on
                // the same save.
                ret.Add(new DataOperation(dataXPath, "Update", null) { ExecutionPriority = -1000 });
                ret.Add(new DataOperation(dataXPath, "UpdateWithoutValidation", null) { ExecutionPriority = -1000 });
                ret.Add(new DataOperation(dataXPath, "LeaveInBuffer", null) { ExecutionPriority = -1000 });
                ret.Add(new DataOperation(dataXPath, "Validation", null));
                ret.Add(new DataOperation(dataXPath, "BeforeIssueValidation", null));
                ret.Add(new DataOperation(dataXPath, "ShowPositionsDimensions", null) { ExecutionPriority = 100 });
            }

            return ret;
        }

        /// <summary>
        /// A new array is built on every access, and Contains compares the strings exactly.
        /// </summary>
        public static IList<string> DataXPaths => new[] { XPathExtensions.JoinWithRoot("SaleDocument"),
                                                          XPathExtensions.JoinWithRoot("ForeignOrderDocument"),
                                                          XPathExtensions.JoinWithRoot("InventoryDocument"),
                                                          XPathExtensions.JoinWithRoot("PurchaseDocument"),
                                                          XPathExtensions.JoinWithRoot("OfferDocument")
                                                        };
    }
}

/*
 * Manages the dimensioning of positions for the five document data paths in DataXPaths. It reports
 * which operations may run, executes them against a document built by the metadata factory, and
 * lists them with execution priorities. "Update" is registered twice. The priority-100 pass
 * records in the shared arguments whether dimensions must be validated after the update (an issued
 * document that has positions with Id 0), and the other Update pass reads that flag. Validation
 * problems either become per-position errors or are shown in a popup, after which the document is
 * asked to run "ShowPositionsDimensions".
 */
using PrilaDex.Users.Interfaces.Services;
using System.Linq;
using PrilaDex.Common.Metadata.API;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Dimensioning.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System.Collections.Generic;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class DimensioningDataOperationsServiceWithGUI : IDataOperationsService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IDimensioningService dimensioningService;
        private readonly ILpService lpService;
        private readonly ILoginService _loginService;
        /// <summary>
        /// Used only after an update, to tell the user that dimension validation found errors or
        /// warnings.
        /// </summary>
        private readonly IPopupUIService _popupUIService;

        public DimensioningDataOperationsServiceWithGUI(
            IMetadataDTOFactory metadataDTOFactory,
            IDimensioningService dimensioningService,
            ILpService lpService,
            ILoginService loginService, 
            IPopupUIService popupUIService)
        {
            this.metadataDTOFactory = metadataDTOFactory;
            this.dimensioningService = dimensioningService;
            this.lpService = lpService;
            _loginService = loginService;
            _popupUIService = popupUIService;
        }

        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // A missing "IsEdited" entry, or one that is not a bool, counts as not edited.
            var isEdited = operationArgs.OperationParams?["IsEdited"] as bool? ?? false;
            switch (operationArgs.OperationName)
            {
                case "Validation":
                case "Update":
                case "UpdateWithoutValidation":
                case "LeaveInBuffer":
                case "BeforeIssueValidation":
                    // Saving and validation operations are allowed only while the document is
                    // being edited.
                    return new OperationResult(operationArgs, isEdited);

                case "ShowPositionsDimensions":
                    // Showing position dimensions is allowed whether or not the document is being
                    // edited.
                    return new OperationResult(operationArgs, true);

                default:
                    // Any other name gets a result that carries the not-implemented message for
                    // this operation and data path.
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, BaseDocumentMessages.OperationNotImplementedMessage(operationArgs.OperationName, operationArgs.DataXPath));
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // A missing or null "ExecutionPriority" entry gives 0, which matches neither Update
            // registration's branch below other than the reading one.
            var executionPriority = (int?)operationArgs.OperationParams?["ExecutionPriority"] ?? 0;
            // The document is built before the switch, so it is created even for operation names
            // that end up not implemented.
            var doc = metadataDTOFactory.Create<BaseDocument>(operationArgs, true);
            switch (operationArgs.OperationName)
            {
                case "Update":
                case "UpdateWithoutValidation":
                case "LeaveInBuffer":
                    // These three break out of the switch to reach the shared dimension update
                    // below.
                    break;

                case "Validation":
                    return Validate(operationArgs, doc);

                case "BeforeIssueValidation":
                case "ShowPositionsDimensions":
                    // Both only fill in the dimension values and return the document, with no
                    // validation.
                    return InitDimensionsValues(operationArgs, doc);

                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }

            var validateAndFixDimensions = false;
            if (operationArgs.OperationName == "Update")
            {
                // On the priority-100 pass, the decision is stored in the arguments so that a
                // later Update pass with the same arguments can read it. On this pass,
                // validateAndFixDimensions stays false.
                if (executionPriority == 100)
                {
                    // Validation is requested only when the document is already issued and at
                    // least one position has Id 0, for example an issued document that has had a
                    // new line added.
                    operationArgs.AddParam("ValidateAndFixDimensionsAfterUpdate", doc.IsIssued.Value && doc.DocumentPositions.GetItems<int>("Id").Any(id => id == 0));
                }
                else
                {
                    // Any pass other than priority 100 reads the stored flag. When no flag was
                    // stored, it is false, so UpdateWithoutValidation and LeaveInBuffer never
                    // validate.
                    validateAndFixDimensions = operationArgs.OperationParams?["ValidateAndFixDimensionsAfterUpdate"] as bool? ?? false;
                }
            }

            return UpdateDimensions(operationArgs, doc, validateAndFixDimensions);
        }

        private OperationResult UpdateDimensions(ExecuteOperationArgs operationArgs, BaseDocument doc, bool validateAndFixDimensions)
        {
            // When no dimensioning service exists for this data path, nothing is changed and the
            // document result is returned as it is.
            var dimService = dimensioningService.GetDimensioningHMService(operationArgs.DataXPath);
            if (dimService != null)
            {
                // The default cost-centre overwrite runs only when the department differs from the
                // one recorded at the start and the document has positions.
                if (IsDepartmentChanged(operationArgs, doc) && doc.DocumentPositions.Count > 0)
                {
                    dimService.OverwriteMpkWithDefaultValue(doc.Id.Value, _loginService.CurrentUser.Id, doc.DepartmentId.Value);
                }

                // Item dimensions are always refreshed, after any department overwrite, so the new
                // defaults are included.
                dimService.UpdateDocumentItems(doc.Id.Value);
                
                if (validateAndFixDimensions)
                {
                    var validationResult = dimService.ValidateDocumentItems(doc.Id.Value);
                    if (validationResult.HasErrors || validationResult.HasWarnings)
                    {
                        // Errors take precedence: when both errors and warnings exist, only the
                        // error popup is shown.
                        if (validationResult.HasErrors)
                            _popupUIService.ShowError(BaseDocumentMessages.PositionMandatoryDimensionErrorMessage);
                        else
                            _popupUIService.ShowWarning(BaseDocumentMessages.PositionDimensionOtherMessage);

                        // The document runs ShowPositionsDimensions with a cloned argument set
                        // rather than the arguments of this Update call.
                        doc.ExecuteOperation("ShowPositionsDimensions", operationArgs.Clone());
                    }
                }
            }
            return metadataDTOFactory.GetResult(doc, operationArgs);
        }

        private bool IsDepartmentChanged(ExecuteOperationArgs operationArgs, BaseDocument doc)
        {
            // An InitialDepartmentId of 0 counts as "not recorded" and never reports a change. For
            // example, 5 against a current department of 7 returns true, and 7 against 7 returns
            // false.
            var departmentId = operationArgs.GetParam<int>("InitialDepartmentId");
            return departmentId != 0 && departmentId != doc.DepartmentId.Value;
        }

        private OperationResult Validate(ExecuteOperationArgs operationArgs, BaseDocument doc)
        {
            var dimService = dimensioningService.GetDimensioningHMService(operationArgs.DataXPath);
            if (dimService != null)
            {
                // Values are filled in first so that validation sees the current dimensions.
                dimensioningService.InitDimensionsValues(doc);

                var validationResult = dimService.ValidateDocumentItems(doc.Id.Value);
                if (validationResult.HasErrors || validationResult.HasWarnings)
                {
                    var positions = doc.DocumentPositions.GetItems<BasePositionLight>(BasePositionLight.Props);
                    // Distinct gives each position at most one message, even when it has several
                    // errors or warnings. Warnings also produce the mandatory-dimension error on
                    // the row.
                    foreach (var itemId in validationResult.Select(r => r.DocumentItemId).Distinct())
                    {
                        // Result item ids that match no position in the list are skipped.
                        var posHM = positions.FirstOrDefault(p => p.Id == itemId);
                        if (posHM != null)
                        {
                            // The lp is worked out from the position and the full position list
                            // and is placed in the message so that the user can find the row.
                            var lp = lpService.GetLp(posHM, positions);
                            posHM.GetXSourceRow<BasePosition>().AddError(BaseDocumentMessages.PositionMandatoryDimensionMissingMessage(lp));
                        }
                    }
                }
            }
            return metadataDTOFactory.GetResult(doc, operationArgs);
        }

        private OperationResult InitDimensionsValues(ExecuteOperationArgs operationArgs, BaseDocument doc)
        {
            dimensioningService.InitDimensionsValues(doc);
            return metadataDTOFactory.GetResult(doc, operationArgs);
        }

        public DataOperation GetOperation(string dataXPath, string operationName) =>
            GetOperations(dataXPath).GetOperationByName(operationName);

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            var ops = new List<DataOperation>();

            // Data paths outside DataXPaths get an empty list, so this service offers nothing for
            // them.
            if (DataXPaths.Contains(dataXPath))
            {
                // The two Update entries differ only in priority: 100 decides whether validation
                // is needed, and -1000 acts on that decision in ExecuteOperation.
                ops.Add(new DataOperation(dataXPath, "Update") { ExecutionPriority = 100 });
                ops.Add(new DataOperation(dataXPath, "Update") { ExecutionPriority = -1000 });
                ops.Add(new DataOperation(dataXPath, "UpdateWithoutValidation") { ExecutionPriority = -1000 });
                ops.Add(new DataOperation(dataXPath, "LeaveInBuffer") { ExecutionPriority = -1000 });
                ops.Add(new DataOperation(dataXPath, "Validation"));
                ops.Add(new DataOperation(dataXPath, "BeforeIssueValidation"));
                ops.Add(new DataOperation(dataXPath, "ShowPositionsDimensions") { ExecutionPriority = 100 });
            }

            return ops;
        }

        /// <summary>
        /// A new array is built on each access, and each entry is the document name joined with the
        /// root path.
        /// </summary>
        public static IList<string> DataXPaths => new[]
        {
            XPathExtensions.JoinWithRoot("SaleDocument"),
            XPathExtensions.JoinWithRoot("ForeignOrderDocument"),
            XPathExtensions.JoinWithRoot("InventoryDocument"),
            XPathExtensions.JoinWithRoot("PurchaseDocument"),
            XPathExtensions.JoinWithRoot("OfferDocument"),
        };
    }
}

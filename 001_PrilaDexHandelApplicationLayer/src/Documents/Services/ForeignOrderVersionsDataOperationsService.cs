/*
 * Exposes one UI operation, ShowForeignOrderVersion, for the Id field of a foreign order version
 * list. CanExecuteOperation and ExecuteOperation both route on the operation name, and every other
 * name gets the not-implemented result. Executing the operation rebuilds the ForeignOrderVersions
 * DTO from the arguments and picks the version at the FocusedItem index. It then asks the HMF
 * navigator to open that foreign order in edit mode.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class ForeignOrderVersionsDataOperationsService : IDataOperationsService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IHmfNavigator hmfNavigator;

        public ForeignOrderVersionsDataOperationsService(IMetadataDTOFactory metadataDTOFactory, 
            IHmfNavigator hmfNavigator)
        {
            this.metadataDTOFactory = metadataDTOFactory;
            this.hmfNavigator = hmfNavigator;
        }
        
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // Only this exact, case-sensitive name is allowed; everything else falls through to
            // the not-implemented result.
            if (operationArgs.OperationName == "ShowForeignOrderVersion")
            {
                return new OperationResult(operationArgs, true);
            }

            return ExecuteOperationNotImplemented(operationArgs);
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            if (operationArgs.OperationName == "ShowForeignOrderVersion")
            {
                return ShowForeignOrderVersion(operationArgs);
            }

            return ExecuteOperationNotImplemented(operationArgs);
        }

        private OperationResult ShowForeignOrderVersion(ExecuteOperationArgs operationArgs)
        {
            var foreignOrderVersions = metadataDTOFactory.Create<ForeignOrderVersions>(operationArgs, true);
            
            // FocusedItem is read as a nullable int and used as a zero-based position in the
            // version list, so a value of 2 selects the third ForeignOrderVersion.
            var focusedObject = operationArgs.OperationParams["FocusedItem"] as int?;
            var focusedItem = foreignOrderVersions.DocumentVersions.GetItems<ForeignOrderVersion>().ElementAt(focusedObject.Value);
            
            if (focusedItem != null)
            {
                hmfNavigator.OpenForeignOrder(focusedItem.Id.Value, editMode: true);
            }

            // No DTO result is built here; the returned result is made from the arguments alone.
            return new OperationResult(operationArgs);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            var operations = new List<DataOperation>();
            
            // The same single operation is offered for whatever path is passed in, tagged BuildIn
            // and WithUI.
            operations.Add(new DataOperation(dataXPath, "ShowForeignOrderVersion", new[] { "BuildIn", "WithUI" }));

            return operations;
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, "Operacja '" + operationArgs.OperationName + "' dla danych '" + operationArgs.DataXPath + "' nie jest zaimplementowana");
        }

        /// <summary>
        /// The data path this service is registered for is the Id of each ForeignOrderVersion under
        /// DocumentVersions, joined onto the root.
        /// </summary>
        public static IList<string> DataXPaths => new[]
        {
            new[] { "ForeignOrderVersions", "DocumentVersions", "ForeignOrderVersion", "Id" }.JoinWithRoot(),
        };
    }
}

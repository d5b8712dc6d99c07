/*
 * Supplies the data operations for the declaration note form. The only operation is an Update
 * entry placed among the form's buttons, and it is offered only for the root DeclarationNote path.
 * Its permission check and execution are no-ops.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Services
{
    public class DeclarationNoteDataOperationsService : IDataOperationsService
    {
        public DataOperation GetOperation(string dataXPath, string operationName) =>
            GetOperations(dataXPath).GetOperationByName(operationName);

        /// <summary>
        /// Always permits the operation; nothing in the arguments is examined.
        /// </summary>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)=>
            new OperationResult(operationArgs,true);

        /// <summary>
        /// The cast selects the constructor overload that takes a data dictionary, here passing
        /// null so no data is returned.
        /// </summary>
        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)=>
            new OperationResult(operationArgs, (Dictionary<string, object>)null);

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            var result = new List<DataOperation>();
            var contexts = new[] {"BuildIn", "WithUI"};
            var toolbarLocation = PrilaDex.Common.Metadata.API.Extensions.XPathExtensions.Join("Form",
                "Buttons");

            // Any other path gets an empty list, so no operation is offered for it.
            if (String.Equals(dataXPath, "DeclarationNote".JoinWithRoot()))
            {
                result.Add(new UIDataOperationExt(dataXPath, "Update", "Zapisz", "",
                    toolbarLocation,
                    contexts
                ));
            }

            return result;
        }

    }
}

using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;

namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>
    /// A handler of data operations. Each implementation declares the data paths it serves (a static
    /// DataXPaths or GetDataXPathsFor) and, through GetOperations, the operations it offers on them.
    /// </summary>
    public interface IDataOperationsService
    {
        OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs);

        OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs);

        DataOperation GetOperation(string dataXPath, string operationName);

        IList<DataOperation> GetOperations(string dataXPath);
    }
}

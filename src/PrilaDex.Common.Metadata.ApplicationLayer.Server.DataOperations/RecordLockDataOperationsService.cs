using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.LockService.Interfaces;
using PrilaDex.LockService.Interfaces.DTO;
using PrilaDex.LockService.Interfaces.Enums;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.DataOperations
{
    /// <summary>
    /// The engine's edit locks: Lock and Unlock of the record of every form (each root data path the services declare),
    /// through the program's lock service. A record's lock is named by its owner, its lock type (the table of the record)
    /// and its id, "1 16 5", as the trade documents' save through the trade program releases it; the owner and type are
    /// the operation's LockOwner and LockType, else those of the form's DTO. Lock answers whether the lock was taken; a
    /// record not stored yet (Id 0) has nothing to lock.
    /// </summary>
    public class RecordLockDataOperationsService : IDataOperationsService
    {
        private readonly ILockService lockService;
        private readonly IMetadataDTOFactory metadataDTOFactory;

        public RecordLockDataOperationsService(ILockService lockService, IMetadataDTOFactory metadataDTOFactory)
        {
            this.lockService = lockService;
            this.metadataDTOFactory = metadataDTOFactory;
        }

        public static IList<string> GetDataXPathsFor(string parentPath)
        {
            return parentPath.Count(c => c == '/') == 1 ? new[] { parentPath } : new string[0];
        }

        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, true);
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            if (!operationArgs.TryGetParam("Id", out int id))
                int.TryParse((string)operationArgs.Data.GetXDocument()?.Root?.Element("Id"), out id);
            if (id <= 0)
                return new OperationResult(operationArgs, true);
            var dto = metadataDTOFactory.Empty(operationArgs.DataXPath.GetFirstElement()) as ComplexTypeWrapper;
            var resource = new Lock
            {
                ResourceId = $"{operationArgs.GetParam<int?>("LockOwner") ?? dto?.LockOwner ?? 1} {operationArgs.GetParam<int?>("LockType") ?? dto?.LockType ?? 0} {id}",
                LockMode = LockMode.Exclusive
            };
            if (operationArgs.OperationName == Operations.Lock)
                return new OperationResult(operationArgs, lockService.Lock(resource));
            lockService.Release(resource);
            return new OperationResult(operationArgs, true);
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            return new List<DataOperation> { new DataOperation(dataXPath, Operations.Lock), new DataOperation(dataXPath, Operations.Unlock) };
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.DataOperations
{
    /// <summary>
    /// The engine's record operations of the forms of one kind of stored record. Read gives the record of the parameter
    /// Id as the form's data and hands it to the forms' extension of reading (ReadExt, where a service of the path has
    /// one); the store operations keep the form's data as the record and give the data back with the record's id.
    /// </summary>
    public abstract class RecordDataOperationsService : IDataOperationsService
    {
        private readonly Lazy<IMainDataOperationsService> engine;
        private readonly string[] storeOperations;

        protected RecordDataOperationsService(Lazy<IMainDataOperationsService> engine, params string[] storeOperations)
        {
            this.engine = engine;
            this.storeOperations = storeOperations;
        }

        /// <summary>The stored record as the form's data; null when there is none.</summary>
        protected abstract XDocument ReadRecord(string dataName, int id);

        /// <summary>Keeps the form's data as the record; gives the record's id.</summary>
        protected abstract int StoreRecord(string dataName, XDocument data);

        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, true);
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            var dataName = operationArgs.DataXPath.GetFirstElement();
            if (operationArgs.OperationName == CRUDOperations.Read)
            {
                var id = operationArgs.GetParam("Id", 0);
                var record = ReadRecord(dataName, id);
                if (record == null)
                    return Result.Error(operationArgs, $"Nie ma zapisanego rekordu '{dataName}' o identyfikatorze {id}.");
                if (engine.Value.GetOperation(operationArgs.DataXPath, Operations.ReadExt) == null)
                    return new OperationResult(operationArgs, record);
                var extension = operationArgs.Clone();
                extension.OperationName = Operations.ReadExt;
                extension.Data = record;
                return engine.Value.ExecuteOperation(extension);
            }

            var data = new XDocument(operationArgs.Data.GetXDocument());
            data.Root.SetElementValue("Id", StoreRecord(dataName, data));
            return new OperationResult(operationArgs, data);
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            return new[] { CRUDOperations.Read }.Concat(storeOperations).Select(name => new DataOperation(dataXPath, name)).ToList();
        }
    }
}

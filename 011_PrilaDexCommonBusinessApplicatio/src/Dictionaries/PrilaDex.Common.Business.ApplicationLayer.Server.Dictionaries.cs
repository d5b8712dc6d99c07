/*
 * Serves dictionary elements for one data path, "FKDictionaryElement" joined with the root. New
 * and Read are allowed and carried out. Create, Update and Delete are reported as not executable.
 * Any other operation, or any other path, gets an error result. New hands back an empty
 * DictionaryElement and Read always returns an empty array, so this service never yields stored
 * data. GetOperations advertises Read and New under the BuildIn and Dictionary categories, and
 * GetOperation looks a name up in that same list.
 */
using PrilaDex.Common.Business.Interfaces.Metadata.DTO;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Metadata;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server;
using PrilaDex.Common.Metadata.XmlTools;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Common.Business.ApplicationLayer.Server.Dictionaries
{
    public class FKDictionaryDataOperationsServiceMock : IDataOperationsService
    {
        private const string _FKDictionaryElement = "FKDictionaryElement";

        /// <summary>
        /// Holds the single path this service answers for. CanExecuteOperation, ExecuteOperation
        /// and GetOperations all test membership here.
        /// </summary>
        private static readonly string[] dataXPaths = new[] 
        {
            _FKDictionaryElement.JoinWithRoot()
        };

        public static IList<string> DataXPaths
        {
            get { return dataXPaths; }
        }

        /// <summary>
        /// A known path with Create, Update or Delete yields a false result rather than an error. A
        /// known path with any other operation name falls out of the switch and gets the error
        /// result.
        /// </summary>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            if (DataXPaths.Contains(operationArgs.DataXPath))
            {
                switch (operationArgs.OperationName)
                {
                    case BuildInOperationNames.New:
                    case BuildInOperationNames.Read:
                        return new OperationResult(operationArgs, true);
                    case BuildInOperationNames.Create:
                    case BuildInOperationNames.Update:
                    case BuildInOperationNames.Delete:
                        return new OperationResult(operationArgs, false);
                }
            }

            return ExecuteOperationNotImplemented(operationArgs);
        }

        /// <summary>
        /// Only New and Read are dispatched here. Create, Update and Delete, although answered with
        /// false by CanExecuteOperation, end up in the not-implemented error if executed.
        /// </summary>
        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            if (DataXPaths.Contains(operationArgs.DataXPath))
            {
                switch (operationArgs.OperationName)
                {
                    case BuildInOperationNames.New:
                        return this.ExecuteNew(operationArgs);
                    case BuildInOperationNames.Read:
                        return this.ExecuteRead(operationArgs);
                }
            }

            return this.ExecuteOperationNotImplemented(operationArgs);
        }

        private OperationResult ExecuteNew(ExecuteOperationArgs operationArgs)
        {
            var newElement = new DictionaryElement { };
            return new OperationResult(operationArgs, newElement);
        }

        private OperationResult ExecuteRead(ExecuteOperationArgs operationArgs)
        {
            if (!DataXPaths.Contains(operationArgs.DataXPath))
            {
                return this.ExecuteOperationNotImplemented(operationArgs);
            }

            // A zero-length array, so a Read succeeds but carries no elements.
            DictionaryElement[] resultsData = new DictionaryElement[0];

            return new OperationResult(operationArgs, resultsData);
        }

        private OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            // The Polish text says the operation is not implemented for the given data path. It is
            // returned with Error severity rather than thrown.
            return new OperationResult(operationArgs, $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana", MessageSeverity.Error);
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            // For an unknown path the list is empty, so the lookup runs against no operations.
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            var dataOperations = new List<DataOperation>();
            // Any other path returns the empty list, which means no operations are advertised for
            // it.
            if (DataXPaths.Contains(dataXPath))
            {
                var operationCategories = new[] { BuildInOperationCategoryNames.BuildIn, CommonOperationCategoryNames.Dictionary };
                dataOperations.AddRange(new[]
                {
                    new DataOperation(dataXPath, BuildInOperationNames.Read, operationCategories),
                    new DataOperation(dataXPath, BuildInOperationNames.New, operationCategories)
                });
            }
            return dataOperations;
        }
    }
}

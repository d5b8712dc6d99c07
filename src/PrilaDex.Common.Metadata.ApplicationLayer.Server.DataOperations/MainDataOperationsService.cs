using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using PrilaDex.Common.Metadata.API;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Events;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using Prism.Events;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.DataOperations
{
    /// <summary>
    /// The engine's dispatcher. Each registered data-operation service serves the data paths it
    /// declares (its static DataXPaths); an operation on a path runs through every service that
    /// declares that operation for the path, highest ExecutionPriority first, each one seeing the data
    /// the previous one gave back, until one breaks the sequence or reports an error. A service that
    /// declares the operation more than once (at several priorities) runs at each, and each run gets
    /// its priority as the parameter "ExecutionPriority".
    /// </summary>
    public class MainDataOperationsService : IMainDataOperationsService
    {
        public const string AbortOperationName = "Abort";
        public const string AbortedOperationParam = "AbortedOperation";
        public const string ExecutionPriorityParam = "ExecutionPriority";

        private readonly Lazy<List<KeyValuePair<string, IDataOperationsService>>> table;
        private readonly EventPubSubService pubSub;

        /// <summary>
        /// With an event aggregator, each successful Create, Update or Delete is published as a DataChangeInfo.
        /// The services are taken on first use: many of them take the engine itself.
        /// </summary>
        public MainDataOperationsService(Lazy<IEnumerable<IDataOperationsService>> dataOperationsServices, IEventAggregator eventAggregator = null)
        {
            pubSub = eventAggregator != null ? new EventPubSubService(eventAggregator) : null;
            table = new Lazy<List<KeyValuePair<string, IDataOperationsService>>>(() => BuildTable(dataOperationsServices?.Value));
        }

        private List<KeyValuePair<string, IDataOperationsService>> services => table.Value;

        private static List<KeyValuePair<string, IDataOperationsService>> BuildTable(IEnumerable<IDataOperationsService> dataOperationsServices)
        {
            var services = new List<KeyValuePair<string, IDataOperationsService>>();
            var all = (dataOperationsServices ?? Enumerable.Empty<IDataOperationsService>()).ToList();
            foreach (var service in all)
                foreach (var path in DeclaredDataXPaths(service))
                    services.Add(new KeyValuePair<string, IDataOperationsService>(Normalize(path), service));
            // A service that declares its paths relative to a form (static GetDataXPathsFor(parentPath))
            // serves them under every path the other services declare.
            var rootPaths = services.Select(s => s.Key).Distinct().ToList();
            foreach (var service in all)
                foreach (var root in rootPaths)
                    foreach (var path in RelativeDataXPaths(service, root))
                        services.Add(new KeyValuePair<string, IDataOperationsService>(Normalize(path), service));
            return services;
        }

        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            var handlers = Handlers(operationArgs.DataXPath, operationArgs.OperationName).ToList();
            if (handlers.Count == 0)
                return new OperationResult(operationArgs, false);
            var results = handlers.Select(h => h.Value).Distinct().Select(h => h.CanExecuteOperation(operationArgs)).ToList();
            return Result.Merge(operationArgs, results.Where(r => r != null).ToArray()).WithData(results.All(r => r == null || r.CanExecute));
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            var handlers = Handlers(operationArgs.DataXPath, operationArgs.OperationName).ToList();
            if (handlers.Count == 0)
            {
                return new OperationResult(operationArgs, "Operacja '" + operationArgs.OperationName + "' dla danych '"
                    + operationArgs.DataXPath + "' nie jest zaimplementowana", MessageSeverity.Error);
            }

            var messages = new List<DataFieldMessage>();
            OperationResult last = null;
            foreach (var handler in handlers)
            {
                operationArgs.OperationParams[ExecutionPriorityParam] = handler.Key;
                last = handler.Value.ExecuteOperation(operationArgs) ?? new OperationResult(operationArgs);
                messages.AddRange(last.Messages);
                if (last.ResultData is XDocument || last.ResultData is XElement)
                    operationArgs.Data = last.ResultData;
                if (last.BreakOperationsSequence || last.HasErrors)
                    break;
            }
            last.Messages = messages;
            if (!last.HasErrors && !last.BreakOperationsSequence)
                PublishChange(operationArgs, last);
            return last;
        }

        private void PublishChange(ExecuteOperationArgs operationArgs, OperationResult result)
        {
            var name = operationArgs.OperationName;
            if (pubSub == null || (name != "Create" && name != "Update" && name != "Delete"))
                return;
            var id = operationArgs.GetParam("Id", 0);
            if (id == 0 && int.TryParse((string)(result.ResultData ?? operationArgs.Data).GetXDocument()?.Root?.Element("Id"), out var dataId))
                id = dataId;
            pubSub.Publish(new DataChangeInfo
            {
                DataName = Normalize(operationArgs.DataXPath),
                Type = name,
                RecId = id
            });
        }

        /// <summary>Asks every service that ran the operation to undo it, through its "Abort" operation.</summary>
        public void AbortOperation(ExecuteOperationArgs operationArgs, OperationResult operationResult)
        {
            if (operationResult != null)
                operationResult.Aborted = true;
            var abortArgs = operationArgs.Clone();
            abortArgs.OperationName = AbortOperationName;
            abortArgs.AddParam(AbortedOperationParam, operationArgs.OperationName);
            if (operationResult?.ResultData != null)
                abortArgs.Data = operationResult.ResultData;
            foreach (var handler in Handlers(operationArgs.DataXPath, operationArgs.OperationName).Select(h => h.Value).Distinct().Reverse())
            {
                if (handler.GetOperation(operationArgs.DataXPath, AbortOperationName) != null)
                    handler.ExecuteOperation(abortArgs);
            }
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            return Handlers(dataXPath, operationName).Select(h => h.Value.GetOperation(dataXPath, operationName)).FirstOrDefault();
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            var path = Normalize(dataXPath);
            return services.Where(s => s.Key == path)
                .SelectMany(s => s.Value.GetOperations(dataXPath) ?? new List<DataOperation>())
                .GroupBy(o => o.OperationName)
                .Select(g => g.OrderByDescending(o => o.ExecutionPriority).First())
                .ToList();
        }

        /// <summary>Each registration of the operation on the path: its priority and its service, highest priority first.</summary>
        private IEnumerable<KeyValuePair<int, IDataOperationsService>> Handlers(string dataXPath, string operationName)
        {
            var path = Normalize(dataXPath);
            return services
                .Where(s => s.Key == path)
                .Select(s => new { Service = s.Value, Operation = s.Value.GetOperation(dataXPath, operationName) })
                .Where(x => x.Operation != null)
                .SelectMany(x => (x.Service.GetOperations(dataXPath) ?? new List<DataOperation>()).Where(o => o.OperationName == operationName)
                    .DefaultIfEmpty(x.Operation).Select(o => new KeyValuePair<int, IDataOperationsService>(o.ExecutionPriority, x.Service)))
                .OrderByDescending(x => x.Key)
                .ToList();
        }

        /// <summary>The paths a service declares through a static DataXPaths property or field.</summary>
        private static IEnumerable<string> DeclaredDataXPaths(IDataOperationsService service)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.FlattenHierarchy;
            var type = service.GetType();
            object value = type.GetProperty("DataXPaths", flags)?.GetValue(null, null) ?? type.GetField("DataXPaths", flags)?.GetValue(null);
            return value is IEnumerable paths && !(value is string) ? paths.OfType<string>().ToList() : new List<string>();
        }

        private static IEnumerable<string> RelativeDataXPaths(IDataOperationsService service, string parentPath)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.FlattenHierarchy;
            var method = service.GetType().GetMethod("GetDataXPathsFor", flags, null, new[] { typeof(string) }, null);
            var value = method?.Invoke(null, new object[] { parentPath });
            return value is IEnumerable paths && !(value is string) ? paths.OfType<string>().ToList() : new List<string>();
        }

        private static string Normalize(string dataXPath)
        {
            return Regex.Replace(dataXPath ?? string.Empty, @"\[\d+\]", string.Empty).TrimEnd('/');
        }
    }

    internal static class OperationResultExtensions
    {
        public static OperationResult WithData(this OperationResult result, object data)
        {
            result.ResultData = data;
            return result;
        }
    }
}

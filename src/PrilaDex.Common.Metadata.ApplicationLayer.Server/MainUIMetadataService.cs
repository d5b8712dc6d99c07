/*
 * Routes a UI-metadata request to the registered UI metadata services whose declared data paths
 * match the request path, and chains their results. The constructor reads each service's static
 * DataXPaths by reflection into a list of path and service pairs. GetUIMetadata loads stored
 * metadata when the request carries none, then runs each matching service in registration order.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Metadata;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server
{
    /// <summary>
    /// Starts from the UI metadata of the request (or, for a new form, the stored one of its data
    /// name) and lets each UI metadata service that declares the path (static DataXPaths) adjust it.
    /// </summary>
    public class MainUIMetadataService : IMainUIMetadataService
    {
        private readonly IUIMetadataRepository uiMetadataRepository;
        /// <summary>
        /// Holds one entry per declared path, so a service that lists two paths appears twice. The
        /// order follows the injected sequence.
        /// </summary>
        private readonly List<KeyValuePair<string, IUIMetadataService>> services = new List<KeyValuePair<string, IUIMetadataService>>();

        public MainUIMetadataService(IUIMetadataRepository uiMetadataRepository, IEnumerable<IUIMetadataService> uiMetadataServices)
        {
            this.uiMetadataRepository = uiMetadataRepository;
            foreach (var service in uiMetadataServices ?? Enumerable.Empty<IUIMetadataService>())
            {
                const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.FlattenHierarchy;
                // A property named DataXPaths is preferred over a field. Either one must be
                // static, may be public or not, and may be inherited.
                var value = service.GetType().GetProperty("DataXPaths", flags)?.GetValue(null, null) ?? service.GetType().GetField("DataXPaths", flags)?.GetValue(null);
                // A string is itself IEnumerable, so it is excluded here. Items that are not
                // strings are dropped.
                if (value is IEnumerable paths && !(value is string))
                    foreach (var path in paths.OfType<string>())
                        services.Add(new KeyValuePair<string, IUIMetadataService>(Normalize(path), service));
            }
        }

        public UIOperationResult GetUIMetadata(ExecuteUIOperationArgs args)
        {
            if (string.IsNullOrEmpty(args.UIMetadata))
                args.UIMetadata = uiMetadataRepository.GetUIMetadata(args.DataXPath.GetFirstElement());
            var messages = new List<DataFieldMessage>();
            var path = Normalize(args.DataXPath);
            // Paths are compared after indexes are removed, so '/Doc/P[2]' reaches services that
            // declare '/Doc/P'. Each service sees args.UIMetadata as the previous service left it.
            foreach (var service in services.Where(s => s.Key == path).Select(s => s.Value))
            {
                var result = service.GetUIMetadata(args);
                // A null result is skipped. A result with empty UIMetadata keeps the previous
                // metadata, but its messages are still collected.
                if (result == null)
                    continue;
                messages.AddRange(result.Messages);
                if (!string.IsNullOrEmpty(result.UIMetadata))
                    args.UIMetadata = result.UIMetadata;
            }
            var answer = new UIOperationResult(args, args.UIMetadata);
            answer.Messages.AddRange(messages);
            return answer;
        }

        private static string Normalize(string dataXPath)
        {
            // Removes every '[n]' and any trailing slash. A null path becomes an empty string.
            return Regex.Replace(dataXPath ?? string.Empty, @"\[\d+\]", string.Empty).TrimEnd('/');
        }
    }
}

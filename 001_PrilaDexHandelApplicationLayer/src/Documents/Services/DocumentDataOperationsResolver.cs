/*
 * Holds the three services that DocumentDataOperations needs, so that derived classes take a
 * single constructor argument.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.App.Interfaces.BasUpdate;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class DocumentDataOperationsResolver : IDocumentDataOperationsResolver
    {
        /// <summary>
        /// The properties are set only in the constructor, because their setters are private.
        /// </summary>
        public IDataToValuesService DataToValuesService { get; private set; }
        public IDataOperationsMerger DataOperationsMerger { get; private set; }
        public IBasUpdateSubscription BasUpdateSubscription { get; private set; }

        public DocumentDataOperationsResolver(IDataToValuesService dataToValuesService, IDataOperationsMerger dataOperationsMerger, IBasUpdateSubscription basUpdateSubscription)
        {
            DataToValuesService = dataToValuesService;
            DataOperationsMerger = dataOperationsMerger;
            BasUpdateSubscription = basUpdateSubscription;
        }
    }
}

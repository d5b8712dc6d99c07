/*
 * The lowest resolver in the chain, reached from IBaseDocumentDataOperationsResolver.BaseResolver;
 * it exposes value conversion, the merging of data-operation lists and the BAS update
 * subscription.
 */
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons;
using Unity;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public interface IDocumentDataOperationsResolver
    {               
        IDataToValuesService DataToValuesService { get; }

        IDataOperationsMerger DataOperationsMerger { get; }

        IBasUpdateSubscription BasUpdateSubscription { get; }
    }
}

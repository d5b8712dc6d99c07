/*
 * Bundles the purchase document services on top of the trade-base resolver. The e-documents show
 * service is wrapped in Lazy, so it is created only when Value is first read.
 */
using PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System;
using Unity;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public interface IPurchaseDocumentDataOperationsResolver
    {
        ITradeBaseDocumentDataOperationsResolver BaseResolver { get; }

        IGridItemsService GridItemsService { get; }

        IPurchaseDocumentCorrectionService PurchaseDocumentCorrectionService { get; }

        Lazy<ILorvomexEDocumentsShowService> LorvomexEDocumentsShowService { get; }
    }
}

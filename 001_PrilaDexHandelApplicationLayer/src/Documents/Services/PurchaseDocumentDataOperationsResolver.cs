/*
 * Groups the dependencies used by purchase-document data operations into one object that exposes
 * each one through a get-only property, set once by the constructor.
 */
using PrilaDex.Handel.ApplicationLayer.Documents.Services.GridItems;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System;
using System.Diagnostics.CodeAnalysis;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    [ExcludeFromCodeCoverage]
    public class PurchaseDocumentDataOperationsResolver : IPurchaseDocumentDataOperationsResolver
    {
        public ITradeBaseDocumentDataOperationsResolver BaseResolver { get; }

        public IGridItemsService GridItemsService { get; }

        public IPurchaseDocumentCorrectionService PurchaseDocumentCorrectionService { get; }

        /// <summary>
        /// Because this is wrapped in Lazy, the e-documents show service is only created when Value
        /// is first read, not when this resolver is constructed.
        /// </summary>
        public Lazy<ILorvomexEDocumentsShowService> LorvomexEDocumentsShowService { get; }

        /// <summary>
        /// Each argument is stored as given without validation, so a null passed in is returned
        /// unchanged by its property.
        /// </summary>
        public PurchaseDocumentDataOperationsResolver(
            ITradeBaseDocumentDataOperationsResolver baseResolver,
            IGridItemsService gridItemsService,
            IPurchaseDocumentCorrectionService purchaseDocumentCorrectionService,
            Lazy<ILorvomexEDocumentsShowService> lorvomexEDocumentsShowService)
        {
            BaseResolver = baseResolver;
            GridItemsService = gridItemsService;
            PurchaseDocumentCorrectionService = purchaseDocumentCorrectionService;
            LorvomexEDocumentsShowService = lorvomexEDocumentsShowService;
        }
    }
}

// Part of the old trade core (PrilaDex.Forte.Handel.Core.Data) that no part of the first commit holds;
// written from its caller, 001 PurchaseDocumentDataOperationsService.
namespace PrilaDex.Forte.Handel.Core.Data
{
    public static class DocumentTypes
    {
        /// <summary>Code used for a document without a type code (the sibling services write the same "Undefined").</summary>
        public const string Undefined = nameof(Undefined);
    }

    public static class ParamNames
    {
        /// <summary>Operation parameter set while exchange rates are imported into a document.</summary>
        public const string ExchangeRatesImport = nameof(ExchangeRatesImport);
    }

    /// <summary>Optimisation level handed to the record save (nOptimization).</summary>
    public enum ByPassAllTriggers
    {
        /// <summary>Not shown by the code; 16 chosen, the level the sale and foreign-order saves of 001 pass.</summary>
        All = 16
    }
}

// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its caller (001 BonusCorrectionService compares a document's BaseType with it).
namespace PrilaDex.Handel.BusinessLayer.Enums
{
    public static class ObjectDefinitions
    {
        /// <summary>Base types stored in a document's BaseType.</summary>
        public enum BaseDocumentType : short
        {
            /// <summary>
            /// Correction of an advance invoice. The stored number is not shown by the code; 159 chosen, beside
            /// the advance invoice (158) and its settlement (160) of SaleBaseType.
            /// </summary>
            AdvancePaymentCorrection = 159
        }
    }
}

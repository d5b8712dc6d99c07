// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers.
namespace PrilaDex.Handel.BusinessLayer.Entities
{
    /// <summary>Stored codes of the trade entities.</summary>
    public static class EntityEnum
    {
        /// <summary>Document type codes (DocumentTypeId / Typdk) as the e-invoice services compare them: 33 the
        /// external release (WZ) linked to a sale, 45 the foreign order (ZO).</summary>
        public enum DocumentTypeEnum : short
        {
            WydanieZewnetrzne = 33,
            ForeignTransaction = 45
        }
    }
}

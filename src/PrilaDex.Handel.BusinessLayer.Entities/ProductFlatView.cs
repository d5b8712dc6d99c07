// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers (ProductRepository, DocumentDataSourceService).

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    /// <summary>
    /// The columns of a product read alike whatever its concrete type; PKWiU is empty for types
    /// that do not carry it.
    /// </summary>
    public class ProductFlatView
    {
        public string Shortcut { get; set; }
        public string Name { get; set; }
        public string PKWiU { get; set; }
    }
}

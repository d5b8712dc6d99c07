using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>
    ///  Wiersz danych
    /// </summary>
    public class OfferDocumentKindLight : LightDataRow
    {
        /// <summary>
        /// Id
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// BaseType
        /// </summary>
        public short BaseType { get; set; }
        /// <summary>
        /// DocumentType
        /// </summary>
        public string DocumentType { get; set; }
        /// <summary>
        /// DocumentSeries
        /// </summary>
        public string DocumentSeries { get; set; }
        /// <summary>
        /// PaymentRegistryId
        /// </summary>
        public int PaymentRegistryId { get; set; }
        /// <summary>
        /// PaymentFormId
        /// </summary>
        public int PaymentFormId { get; set; }
        /// <summary>
        /// PriceTypeId
        /// </summary>
        public int PriceTypeId { get; set; }
        /// <summary>
        /// PriceKind
        /// </summary>
        public int PriceKind { get; set; }
        /// <summary>
        /// Currency
        /// </summary>
        public int Currency { get; set; }
        /// <summary>
        /// Marker
        /// </summary>
        public string Marker { get; set; }
        /// <summary>
        /// DepartmentId
        /// </summary>
        public int DepartmentId { get; set; }

        /// <summary>
        /// Lists the row's property names in declaration order, one per property, spelled as the
        /// property names. A property added to or renamed in this class must be mirrored here,
        /// since nothing ties these strings to the members.
        /// </summary>
        protected static readonly string[] LocalProps = new string[]
        {
            "Id", "Name", "BaseType", "DocumentType", "DocumentSeries", "PaymentRegistryId", "PaymentFormId", "PriceTypeId", "PriceKind", "Currency", "Marker", "DepartmentId"
        };

        /// <summary>
        /// Returns the shared array itself rather than a copy, so a caller that writes into it
        /// changes the list seen by every other caller.
        /// </summary>
        public static string[] Props => LocalProps;
    }
}

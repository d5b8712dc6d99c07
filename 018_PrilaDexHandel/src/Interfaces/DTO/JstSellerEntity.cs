namespace PrilaDex.Handel.Interfaces.DTO
{
    /// <summary>
    /// Seller data for a JstSellerEntity. It holds the seller's NIP, EU NIP, REGON and PESEL
    /// numbers, a VIES flag, a country code and an address split into parts. Two further flags
    /// cover invoicing in the seller's name and whether RoleId is correct.
    /// </summary>
    public class JstSellerEntity
    {
        public int Id { get; set; }
        public bool IsInvoiceInNameOfSeller { get; set; }
        /// <summary>
        /// IsCorrectRoleId is stored separately rather than derived from this id, so the two must
        /// be kept consistent by whoever fills them.
        /// </summary>
        public int? RoleId { get; set; }
        public bool IsCorrectRoleId { get; set; }
        public string SellerName { get; set; }
        public string SellerNip { get; set; }
        public string SellerNipUe { get; set; }
        public string SellerRegon { get; set; }
        public string SellerPesel { get; set; }
        public bool IsSellerVies { get; set; }
        public string SellerCountryCode { get; set; }
        public string SellerAddressStreet { get; set; }
        public string SellerAddressHouseNo { get; set; }
        public string SellerAddressApartmentNo { get; set; }
        public string SellerAddressPostCode { get; set; }
        public string SellerAddressCity { get; set; }
    }
}

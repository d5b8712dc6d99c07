// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.DTO
{
    public class ContractorJSTSellerDTO
    {
        public bool IsInvoiceInNameOfSeller { get; set; }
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

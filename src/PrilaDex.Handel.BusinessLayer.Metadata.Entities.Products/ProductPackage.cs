// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products
{
    public class ProductPackage
    {
        public int Id { get; set; }
        public int TwId { get; set; }
        public int PackageId { get; set; }
        public string PackageName { get; set; }
        public string RefundableDepositName { get; set; }
        public decimal RefundableDepositValue { get; set; }
        public bool IsIncluded { get; set; }
        public bool IsActive { get; set; }
    }
}

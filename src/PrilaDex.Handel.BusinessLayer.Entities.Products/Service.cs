// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.

using PrilaDex.Handel.BusinessLayer.Entities;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities.Products
{
    public class Service : Product
    {
        public string FkAccount { get; set; }
        public int AccountingParameterType { get; set; }
        public string FiscalName { get; set; }
        public string DefaultUnitOfMeassure { get; set; }
        public bool IsPriceNegotiable { get; set; }
        public int? AgriculturalPromotionFundId { get; set; }
        public bool ReverseCharge { get; set; }
        public virtual VatRate VatRate { get; set; }
    }
}

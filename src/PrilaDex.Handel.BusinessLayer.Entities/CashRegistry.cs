// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    public class CashRegistry
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public bool Active { get; set; }
        public int RegistryType { get; set; }
        /// <summary>The bank account of a bank registry (the V1 e-invoice writes its number as the payment account).</summary>
        public int BankAccountId { get; set; }
        public int? IdPaymentForm { get; set; }
        public int? DefaultIdPaymentForm { get; set; }
        public int? VatRegister { get; set; }
        public string CurrencyShortcut { get; set; }
        public bool SingleCurrency { get; set; }
    }
}

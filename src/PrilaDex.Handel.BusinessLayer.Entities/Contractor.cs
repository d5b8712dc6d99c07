// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    /// <summary>
    /// A flat record of a trading partner with identifiers, contact data, two address sets and
    /// financial figures. It holds no logic, and nothing here checks the format of NIP, PESEL or
    /// REGON.
    /// </summary>
    public class Contractor
    {
        public int Id { get; set; }
        public bool Active { get; set; }
        public string Shortcut { get; set; }
        public string Name { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string NIP { get; set; }
        public string PESEL { get; set; }
        public string REGON { get; set; }
        public bool VIES { get; set; }
        public bool VATPayerActive { get; set; }
        /// <summary>
        /// Limit is a bool kept apart from LimitAmount, so a LimitAmount value is kept even when
        /// Limit is false; the reader decides whether to use it.
        /// </summary>
        public bool Limit { get; set; }
        public decimal LimitAmount { get; set; }
        public bool Negotiation { get; set; }
        public int ContractorKindId { get; set; }
        public string Email { get; set; }
        public string Fax { get; set; }
        public string Phone { get; set; }
        public string Phone2 { get; set; }
        public string WWW { get; set; }
        /// <summary>
        /// Country through PostalCode form one address, and Country2 through PostalCode2 form a
        /// second address of the same shape. Each field is an independent string, so filling one
        /// set implies nothing about the other.
        /// </summary>
        public string Country { get; set; }
        public string Province { get; set; }
        public string City { get; set; }
        public string Street { get; set; }
        public string HouseNumber { get; set; }
        public string FlatNumber { get; set; }
        public string PostalCode { get; set; }
        public string Country2 { get; set; }
        public string Province2 { get; set; }
        public string City2 { get; set; }
        public string Street2 { get; set; }
        public string HouseNumber2 { get; set; }
        public string FlatNumber2 { get; set; }
        public string PostalCode2 { get; set; }
        public string BankName { get; set; }
        public string AccountNo { get; set; }
        public string Parameter { get; set; }
        /// <summary>
        /// IdFK, PaymentFormId and CatalogId are not nullable, so a contractor without such a link
        /// reads 0 there, not null.
        /// </summary>
        public int IdFK { get; set; }
        public string SalesPriceType { get; set; }
        public string SalesPriceKind { get; set; }
        public string Registry { get; set; }
        public int PaymentFormId { get; set; }
        public short ContractorTag { get; set; }
        public int CatalogId { get; set; }
        public string ContractorType { get; set; }
        /// <summary>The contractor's discount (its HM.ContractorDiscounts row).</summary>
        public double Discount { get; set; }
        /// <summary>Balances from HM.ContractorLiabilitiesAndReceivables.</summary>
        public double Liabilities { get; set; }
        /// <summary>
        /// Receivables and Liabilities are double while LimitAmount is decimal, so comparing a
        /// balance with the limit needs an explicit conversion.
        /// </summary>
        public double Receivables { get; set; }
    }
}

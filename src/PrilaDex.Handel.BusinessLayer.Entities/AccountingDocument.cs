// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using PrilaDex.Handel.BusinessLayer.Entities.Documents;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    /// <summary>
    /// Holds one accounting document as flat fields plus two Address references. Nothing here
    /// computes or checks a value, so Net, Vat, DocumentValue and the other totals stay whatever
    /// the loader or caller put in them.
    /// </summary>
    public class AccountingDocument : IDocumentBase
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool IsActive { get; set; }
        public short Flag { get; set; }
        public int SubType { get; set; }
        public string Tag { get; set; }
        public int Kind { get; set; }
        public int Catalog { get; set; }
        public string Info { get; set; }
        public string DocumentNumber { get; set; }
        public string NumerationShortcut { get; set; }
        public int NumberInNumeration { get; set; }
        public short Period { get; set; }
        public int NumerationDepartmentId { get; set; }
        public DateTime? IssueDate { get; set; }
        public DateTime? OperationDate { get; set; }
        /// <summary>
        /// Maturity is a plain DateTime, unlike the nullable dates around it, so a document built
        /// without it holds DateTime.MinValue rather than null; a test for a missing due date has
        /// to compare against that value.
        /// </summary>
        public DateTime Maturity { get; set; }
        public DateTime? ReceiveDate { get; set; }
        /// <summary>
        /// The totals from Net to ApproxmiatedExpense are double, while PaidUpAmount and Discount
        /// are decimal; C# has no implicit conversion between the two, so a sum that mixes them,
        /// such as DocumentValue - PaidUpAmount, needs an explicit cast.
        /// </summary>
        public double Net { get; set; }
        public double Vat { get; set; }
        public double DocumentValue { get; set; }
        public double DocumentProfit { get; set; }
        public double NetInCurrency { get; set; }
        public double GrossInCurrency { get; set; }
        public double Income { get; set; }
        public double CurrencyRateIncome { get; set; }
        public double CurrencyRate { get; set; }
        public double Expense { get; set; }
        public double ApproxmiatedExpense { get; set; }
        public decimal PaidUpAmount { get; set; }
        public decimal Discount { get; set; }
        public int? PaymentType { get; set; }
        public string RecipientName { get; set; }
        public int PricesGroup { get; set; }
        /// <summary>
        /// VatRegister and VatRegister2 are separate nullable values, as are InRegisterDate and
        /// InRegisterDate2, so either member of a pair can be set without the other.
        /// </summary>
        public int? VatRegister { get; set; }
        public int? VatRegister2 { get; set; }
        public int FkFlag { get; set; }
        public int Receipt { get; set; }
        public string ForeignDocumentNumber { get; set; }
        public int? DepartmentId { get; set; }
        public int StoreFlag { get; set; }
        public int PaymentMethod { get; set; }
        public string AccountingPattern { get; set; }
        public DateTime? InRegisterDate { get; set; }
        public DateTime? InRegisterDate2 { get; set; }
        public string Currency { get; set; }
        public short EInvoice { get; set; }
        public DateTime? ForeignDate { get; set; }
        public int? ContractorId { get; set; }
        public int? RecipientId { get; set; }
        public bool IsSettled { get; set; }
        public int SettlementKind { get; set; }
        public int? CorrectedDocumentId { get; set; }
        /// <summary>
        /// IsNotIssued and Canceled are short rather than bool, so they can hold any short value; a
        /// test written as != 0 and one written as == 1 can disagree.
        /// </summary>
        public short IsNotIssued { get; set; }
        public int Super { get; set; }
        public short RdfState { get; set; }
        public short Canceled { get; set; }
        public int? IssuerId { get; set; }
        public int? CreatedBy { get; set; }
        public DateTime? CreationDate { get; set; }
        public int? ModifiedBy { get; set; }
        public DateTime? ModificationDate { get; set; }
        public virtual Address ContractorAddress { get; set; }
        public virtual Address DeliveryAddress { get; set; }
        /// <summary>
        /// Writes catalogId straight into Catalog with no check, so calling it is the same as
        /// assigning Catalog.
        /// </summary>
        public void SetCatalogId(int catalogId) => Catalog = catalogId;
    }
}

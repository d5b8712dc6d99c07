// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    /// <summary>
    /// One line of an accounting document. It links back to its AccountingDocument and to a Product
    /// through the two virtual references at the end, and it holds no logic of its own.
    /// </summary>
    public class AccountingPosition
    {
        public int Id { get; set; }
        public short Flag { get; set; }
        public int Subtype { get; set; }
        public short Type { get; set; }
        public int NumberInDocument { get; set; }
        public int? ContractorId { get; set; }
        public string Shortcut { get; set; }
        public DateTime? IssueDate { get; set; }
        public string Description { get; set; }
        public decimal Quantity { get; set; }
        public string UnitOfMeasure { get; set; }
        /// <summary>
        /// The rate is kept twice, as VatRate text and as the int VatRateValue, and nothing here
        /// keeps the two in step.
        /// </summary>
        public string VatRate { get; set; }
        public int PricesGroup { get; set; }
        public decimal BasePrice { get; set; }
        public string Currency { get; set; }
        public decimal BasePricePln { get; set; }
        public decimal Price { get; set; }
        /// <summary>
        /// NetValue is double while VatValue, ProductValue and the other amounts are decimal, so
        /// combining them, for example NetValue + VatValue for a gross, needs an explicit
        /// conversion.
        /// </summary>
        public double NetValue { get; set; }
        public decimal VatValue { get; set; }
        public decimal ProductValue { get; set; }
        /// <summary>
        /// CorrectedPositionId and OriginalDocumentId are not nullable, so when never set they read
        /// as 0 rather than null.
        /// </summary>
        public int CorrectedPositionId { get; set; }
        public decimal ProductBasePrice { get; set; }
        public string BasePriceCurrency { get; set; }
        public int? VatRegister { get; set; }
        public int? VatRegister2 { get; set; }
        public int VatRateValue { get; set; }
        public decimal Income { get; set; }
        public decimal CountInPackage { get; set; }
        public int? DepartmentId { get; set; }
        public decimal PriceInCurrency { get; set; }
        public string AccountingPattern { get; set; }
        public string UserUnitOfMessure { get; set; }
        public decimal UserProductQuantity { get; set; }
        public bool IsNotIssued { get; set; }
        public decimal Adjustment { get; set; }
        public int OriginalDocumentId { get; set; }
        public decimal NetValueInCurrency { get; set; }
        public decimal GrossValueInCurrency { get; set; }
        public decimal IncomeValue { get; set; }
        public decimal RlksQuantity { get; set; }
        public decimal Expense { get; set; }
        public decimal ApproximatedExpense { get; set; }
        /// <summary>
        /// Both references are virtual, so a derived class can override them, and they are null
        /// until set.
        /// </summary>
        public virtual AccountingDocument Document { get; set; }
        public virtual Product Product { get; set; }
    }
}

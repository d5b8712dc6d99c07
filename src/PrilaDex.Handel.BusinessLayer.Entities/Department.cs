// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    /// <summary>
    /// One department with its address, contact data and default payment and billing-period
    /// settings. It holds no logic of its own.
    /// </summary>
    public class Department
    {
        public int Id { get; set; }
        public string Shortcut { get; set; }
        public string Name { get; set; }
        public short Flag { get; set; }
        public string Code { get; set; }
        public string DepartmentCity { get; set; }
        public string Street { get; set; }
        public string HouseNo { get; set; }
        public string ApartmentNo { get; set; }
        public string PostalCode { get; set; }
        /// <summary>
        /// PaymentRegisterId and PaymentFormId are nullable, so a department can leave either
        /// default unset.
        /// </summary>
        public int? PaymentRegisterId { get; set; }
        public int? PaymentFormId { get; set; }
        /// <summary>
        /// The billing-period strings form two code and series pairs, one plain and one for
        /// corrections. Each of the four is set on its own.
        /// </summary>
        public string BillingPeriodCode { get; set; }
        public string BillingPeriodCodeSeries { get; set; }
        public string BillingPeriodCorrectionCode { get; set; }
        public string BillingPeriodCorrectionCodeSeries { get; set; }
        public string Province { get; set; }
        public string Telephone1 { get; set; }
        public string Telephone2 { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public string WWW { get; set; }
        public bool IsActive { get; set; }
        public bool IsSubDepartment { get; set; }
        public bool UseInDocumentReportsAsReceiver { get; set; }
    }
}

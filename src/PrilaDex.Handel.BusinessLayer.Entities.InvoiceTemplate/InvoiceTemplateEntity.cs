// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities.InvoiceTemplate
{
    public class InvoiceTemplateEntity
    {
        public int Id { get; set; }
        public int IdDK { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime ExpiredDate { get; set; }
        public PrilaDex.Handel.BusinessLayer.Enums.InvoiceTemplateIntervalEnum Interval { get; set; }
        public PrilaDex.Handel.BusinessLayer.Enums.InvoiceTemplateSaleDateTypeEnum SaleDateType { get; set; }
        public DateTime? OtherSaleDate { get; set; }
    }
}

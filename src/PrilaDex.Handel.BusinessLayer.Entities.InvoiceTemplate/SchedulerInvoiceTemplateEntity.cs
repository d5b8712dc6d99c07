// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using PrilaDex.Handel.BusinessLayer.Enums;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities.InvoiceTemplate
{
    public class SchedulerInvoiceTemplateEntity
    {
        public int Id { get; set; }
        public int DocId { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? SaleDate { get; set; }
        public int NewIdDk { get; set; }
        public SchedulerInvoiceDocStateEnum StateDoc { get; set; }
    }
}

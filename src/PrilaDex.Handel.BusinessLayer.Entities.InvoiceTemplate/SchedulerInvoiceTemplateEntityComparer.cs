// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities.InvoiceTemplate
{
    /// <summary>
    /// Two scheduler entries are the same when they are for the same document on the same creation
    /// day (001 CreateInvoiceTemplateService skips the generated dates already stored).
    /// </summary>
    public class SchedulerInvoiceTemplateEntityComparer : IEqualityComparer<SchedulerInvoiceTemplateEntity>
    {
        public bool Equals(SchedulerInvoiceTemplateEntity x, SchedulerInvoiceTemplateEntity y)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;
            return x.DocId == y.DocId && x.CreateDate?.Date == y.CreateDate?.Date;
        }

        public int GetHashCode(SchedulerInvoiceTemplateEntity obj)
        {
            if (obj == null)
                return 0;
            return (obj.DocId * 397) ^ (obj.CreateDate?.Date.GetHashCode() ?? 0);
        }
    }
}

/*
 * Flat row for an Intrastat card index, holding document, goods and country codes, a period date,
 * transaction kind, net weight, invoice value and quantity fields; no logic.
 */
using System;

namespace PrilaDex.Handel.Interfaces.DTO.InventoryDocuments
{
    public class IntrastatCardIndexDTO
    {
        public int Id { get; set; }

        public int IdMg { get; set; }

        public string Kod { get; set; }

        public string Name { get; set; }

        public double CountTW { get; set; }

        public string KodCN { get; set; }

        public string CountryP { get; set; }

        public string CountryW { get; set; }

        public string DocNumber { get; set; }

        public DateTime PeriodDate { get; set; }

        /// <summary>
        /// A string kept apart from the DateTime PeriodDate; nothing here links the two.
        /// </summary>
        public string DateToIntrastat { get; set; }

        public int KindTrans { get; set; }

        public double WeightNetto { get; set; }

        public double ValueInvoice { get; set; }

        public string JmComplete { get; set; }

        public double QuantityCompleteJm { get; set; }
    }
}

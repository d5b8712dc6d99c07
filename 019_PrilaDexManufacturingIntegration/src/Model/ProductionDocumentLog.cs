/*
 * Records one exchange with HMF: the data sent, the document produced, outcome flags, order,
 * module, creation time and workstation details.
 */
using System;

namespace PrilaDex.Manufacturing.Integration.Model
{
    public class ProductionDocumentLog
    {
        public Guid Guid { get; set; }
        public string DataToHMF { get; set; }
        /// <summary>
        /// Nullable, so neither flag is forced to hold true or false.
        /// </summary>
        public bool? IsBuforOk { get; set; }
        public bool? IsDocumentOk { get; set; }
        public int? MG { get; set; }
        public int OrderId { get; set; }
        public string KindDocument { get; set; }
        public string DocumentHMF { get; set; }
        public DateTime CreatedDate { get; set; }
        public string Module { get; set; }
        public string WorkstationInfo { get; set; }
    }
}

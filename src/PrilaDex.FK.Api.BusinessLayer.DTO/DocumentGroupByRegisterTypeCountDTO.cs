using System;
using PrilaDex.FK.Api.BusinessLayer.Enums;

namespace PrilaDex.FK.Api.BusinessLayer.DTO
{
    /// <summary>Number of documents of one register type in one reporting period.</summary>
    public class DocumentGroupByRegisterTypeCountDTO
    {
        public DateTime ReportingPeriod { get; set; }
        public RegisterType RegisterType { get; set; }
        public int Count { get; set; }
    }
}

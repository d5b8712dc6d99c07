// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.DTO.Report
{
    /// <summary>Document line as the report data sources hand it to a printout.</summary>
    public class PositionDtoForReport
    {
        public int Id { get; set; }
        public string ProductName { get; set; }
        public string ProductDescription { get; set; }
        public string ProductCode { get; set; }
        public string PCN { get; set; }
        public string JPK_V7 { get; set; }
    }
}

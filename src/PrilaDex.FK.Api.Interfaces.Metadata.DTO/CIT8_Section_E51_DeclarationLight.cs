using PrilaDex.Common.Metadata.API.Services;
using System;

namespace PrilaDex.FK.Api.Interfaces.Metadata.DTO
{
    /// <summary>Plain-row form of a list E51 row of CIT-8 section E.</summary>
    public class CIT8_Section_E51_DeclarationLight : LightDataRow
    {
        public int Id { get; set; }
        public double WzValue { get; set; }
        public double SettlementValueInYear { get; set; }
    }
}

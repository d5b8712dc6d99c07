using PrilaDex.Common.Metadata.API.Services;
using System;

namespace PrilaDex.FK.Api.Interfaces.Metadata.DTO
{
    /// <summary>Plain-row form of a list E53Z row of CIT-8 section E.</summary>
    public class CIT8_Section_E53Z_DeclarationLight : LightDataRow
    {
        public int Id { get; set; }
        public double WzValue { get; set; }
        public double SettlementValueAfterYear { get; set; }
    }
}

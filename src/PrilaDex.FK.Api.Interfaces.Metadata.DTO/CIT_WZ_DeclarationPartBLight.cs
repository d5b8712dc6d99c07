using PrilaDex.Common.Metadata.API.Services;
using System;

namespace PrilaDex.FK.Api.Interfaces.Metadata.DTO
{
    /// <summary>Plain-row form of a part B row of CIT/WZ.</summary>
    public class CIT_WZ_DeclarationPartBLight : LightDataRow
    {
        public int Id { get; set; }
        public double WzValue { get; set; }
        public double SettlementValueInYear { get; set; }
    }
}

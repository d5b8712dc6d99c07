/*
 * Flat twin of CIT_ST_DeclarationPartE: the same thirteen fields, with the same names and types,
 * as plain auto-properties.
 */
using PrilaDex.Common.Metadata.API.Services;
using System;

namespace PrilaDex.FK.Api.Interfaces.Metadata.DTO
{
    /// <summary>Plain-row form of a part E row of CIT-ST.</summary>
    public class CIT_ST_DeclarationPartELight : LightDataRow
    {
        public int Id { get; set; }
        public string FullName { get; set; }
        public string NIP { get; set; }
        public string GUSCode { get; set; }
        public string Province { get; set; }
        public string ProvinceCode { get; set; }
        /// <summary>
        /// DistrictId and CommuneId are plain int and not nullable, so an unset id reads as 0.
        /// </summary>
        public int DistrictId { get; set; }
        public string District { get; set; }
        public string DistrictCode { get; set; }
        public int CommuneId { get; set; }
        public string Commune { get; set; }
        public string CommuneCode { get; set; }
        public string CommuneKind { get; set; }
    }
}

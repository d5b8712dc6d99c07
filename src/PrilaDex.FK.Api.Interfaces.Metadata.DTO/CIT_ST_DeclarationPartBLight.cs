/*
 * Flat twin of CIT_ST_DeclarationPartB: the same 21 fields under the same names and types, as
 * plain auto-properties and not wrappers.
 */
using PrilaDex.Common.Metadata.API.Services;
using System;

namespace PrilaDex.FK.Api.Interfaces.Metadata.DTO
{
    /// <summary>Plain-row form of a part B row of CIT-ST.</summary>
    public class CIT_ST_DeclarationPartBLight : LightDataRow
    {
        /// <summary>
        /// A new row starts with Id, DistrictId and CommuneId at 0 and every string at null,
        /// because these are plain auto-properties.
        /// </summary>
        public int Id { get; set; }
        public string FullName { get; set; }
        public string ShortName { get; set; }
        public string NIP { get; set; }
        /// <summary>
        /// A nullable DateTime, like the wrapper's type, so a missing start date stays null.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public string Country { get; set; }
        public string GUSCode { get; set; }
        public string Province { get; set; }
        public string ProvinceCode { get; set; }
        public int DistrictId { get; set; }
        public string District { get; set; }
        public string DistrictCode { get; set; }
        public int CommuneId { get; set; }
        public string Commune { get; set; }
        public string CommuneCode { get; set; }
        public string CommuneKind { get; set; }
        public string Place { get; set; }
        public string PostCode { get; set; }
        public string Street { get; set; }
        public string HouseNo { get; set; }
        public string ApartmentNo { get; set; }
    }
}

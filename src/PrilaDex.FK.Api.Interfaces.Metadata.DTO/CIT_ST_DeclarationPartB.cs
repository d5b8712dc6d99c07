/*
 * Describes one facility in part B of CIT-ST as typed wrappers: who it is (names, NIP, start
 * date), where it sits from country down to commune, and its street address. Each property comes
 * from GetProp under its nameof name, with a factory for an empty SimpleTypeWrapper.
 * CIT_ST_DeclarationPartBLight holds the same fields as plain values.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System;
using System.Xml.Serialization;

namespace PrilaDex.FK.Api.Interfaces.Metadata.DTO
{
    /// <summary>A facility row of part B of CIT-ST.</summary>
    public class CIT_ST_DeclarationPartB : ComplexTypeWrapper
    {
        [XmlElement("Id")]
        public virtual ISimpleTypeWrapper<int> Id => GetProp(nameof(Id), () => new SimpleTypeWrapper<int>());

        [XmlElement("FullName")]
        public virtual ISimpleTypeWrapper<string> FullName => GetProp(nameof(FullName), () => new SimpleTypeWrapper<string>());

        [XmlElement("ShortName")]
        public virtual ISimpleTypeWrapper<string> ShortName => GetProp(nameof(ShortName), () => new SimpleTypeWrapper<string>());

        [XmlElement("NIP")]
        public virtual ISimpleTypeWrapper<string> NIP => GetProp(nameof(NIP), () => new SimpleTypeWrapper<string>());

        /// <summary>
        /// StartDate is the only date and the only nullable value type here, so a facility with no
        /// start date holds null and not a default date.
        /// </summary>
        [XmlElement("StartDate")]
        public virtual ISimpleTypeWrapper<DateTime?> StartDate => GetProp(nameof(StartDate), () => new SimpleTypeWrapper<DateTime?>());

        /// <summary>
        /// Country, GUSCode, Province and ProvinceCode are text; the province has a name and a code
        /// but no numeric id, unlike district and commune below.
        /// </summary>
        [XmlElement("Country")]
        public virtual ISimpleTypeWrapper<string> Country => GetProp(nameof(Country), () => new SimpleTypeWrapper<string>());

        [XmlElement("GUSCode")]
        public virtual ISimpleTypeWrapper<string> GUSCode => GetProp(nameof(GUSCode), () => new SimpleTypeWrapper<string>());

        [XmlElement("Province")]
        public virtual ISimpleTypeWrapper<string> Province => GetProp(nameof(Province), () => new SimpleTypeWrapper<string>());

        [XmlElement("ProvinceCode")]
        public virtual ISimpleTypeWrapper<string> ProvinceCode => GetProp(nameof(ProvinceCode), () => new SimpleTypeWrapper<string>());

        /// <summary>
        /// District and commune each have an int id together with a text name and a text code.
        /// </summary>
        [XmlElement("DistrictId")]
        public virtual ISimpleTypeWrapper<int> DistrictId => GetProp(nameof(DistrictId), () => new SimpleTypeWrapper<int>());

        [XmlElement("District")]
        public virtual ISimpleTypeWrapper<string> District => GetProp(nameof(District), () => new SimpleTypeWrapper<string>());

        [XmlElement("DistrictCode")]
        public virtual ISimpleTypeWrapper<string> DistrictCode => GetProp(nameof(DistrictCode), () => new SimpleTypeWrapper<string>());

        [XmlElement("CommuneId")]
        public virtual ISimpleTypeWrapper<int> CommuneId => GetProp(nameof(CommuneId), () => new SimpleTypeWrapper<int>());

        [XmlElement("Commune")]
        public virtual ISimpleTypeWrapper<string> Commune => GetProp(nameof(Commune), () => new SimpleTypeWrapper<string>());

        [XmlElement("CommuneCode")]
        public virtual ISimpleTypeWrapper<string> CommuneCode => GetProp(nameof(CommuneCode), () => new SimpleTypeWrapper<string>());

        /// <summary>
        /// CommuneKind is free text, not an enum, so it holds whatever value the caller stores.
        /// </summary>
        [XmlElement("CommuneKind")]
        public virtual ISimpleTypeWrapper<string> CommuneKind => GetProp(nameof(CommuneKind), () => new SimpleTypeWrapper<string>());

        /// <summary>
        /// Place through ApartmentNo form the street address, which part E rows do not carry; part
        /// E keeps only the name, NIP and administrative fields.
        /// </summary>
        [XmlElement("Place")]
        public virtual ISimpleTypeWrapper<string> Place => GetProp(nameof(Place), () => new SimpleTypeWrapper<string>());

        [XmlElement("PostCode")]
        public virtual ISimpleTypeWrapper<string> PostCode => GetProp(nameof(PostCode), () => new SimpleTypeWrapper<string>());

        [XmlElement("Street")]
        public virtual ISimpleTypeWrapper<string> Street => GetProp(nameof(Street), () => new SimpleTypeWrapper<string>());

        [XmlElement("HouseNo")]
        public virtual ISimpleTypeWrapper<string> HouseNo => GetProp(nameof(HouseNo), () => new SimpleTypeWrapper<string>());

        [XmlElement("ApartmentNo")]
        public virtual ISimpleTypeWrapper<string> ApartmentNo => GetProp(nameof(ApartmentNo), () => new SimpleTypeWrapper<string>());
    }
}

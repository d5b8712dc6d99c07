/*
 * Holds one part D row of CIT/WZ as metadata: an int Id, a double WzValue and a double
 * SettlementValueAfterYear. Each is a wrapper obtained from GetProp under its property name.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System;
using System.Xml.Serialization;

namespace PrilaDex.FK.Api.Interfaces.Metadata.DTO
{
    /// <summary>A row of part D of CIT/WZ.</summary>
    public class CIT_WZ_DeclarationPartD : ComplexTypeWrapper
    {
        [XmlElement("Id")]
        public virtual ISimpleTypeWrapper<int> Id => GetProp(nameof(Id), () => new SimpleTypeWrapper<int>());

        [XmlElement("WzValue")]
        public virtual ISimpleTypeWrapper<double> WzValue => GetProp(nameof(WzValue), () => new SimpleTypeWrapper<double>());

        /// <summary>
        /// This field replaces SettlementValueInYear of parts B and C. Its XML element name and the
        /// Light row's property name match it exactly, so renaming one means renaming all three.
        /// </summary>
        [XmlElement("SettlementValueAfterYear")]
        public virtual ISimpleTypeWrapper<double> SettlementValueAfterYear => GetProp(nameof(SettlementValueAfterYear), () => new SimpleTypeWrapper<double>());
    }
}

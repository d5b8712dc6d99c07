/*
 * Gathers the four CIT/WZ lists, B to E, and their totals into one metadata object. Each list is a
 * CollectionTypeWrapper fetched by GetProp with the list name, the row class's name and its Type,
 * and an empty-collection factory; each total is a simple wrapper fetched by name. No total is
 * computed here, and all of them are stored like any other property.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System;
using System.Xml.Serialization;

namespace PrilaDex.FK.Api.Interfaces.Metadata.DTO
{
    /// <summary>CIT/WZ declaration (tax-difference lists B-E) in its metadata form, with the count and sums of the ticked rows of each part.</summary>
    public class CIT_WZ_Declaration : ComplexTypeWrapper
    {
        [XmlElement("Id")]
        public virtual ISimpleTypeWrapper<int> Id => GetProp(nameof(Id), () => new SimpleTypeWrapper<int>());

        /// <summary>
        /// The nameof and typeof arguments both point at the part's row class, so they stay in step
        /// when that class is renamed; the XmlElement strings are literals and do not follow a
        /// rename.
        /// </summary>
        [XmlElement("PartB")]
        public virtual ICollectionTypeWrapper PartB => GetProp(nameof(PartB), nameof(CIT_WZ_DeclarationPartB), typeof(CIT_WZ_DeclarationPartB), () => new CollectionTypeWrapper());

        [XmlElement("PartC")]
        public virtual ICollectionTypeWrapper PartC => GetProp(nameof(PartC), nameof(CIT_WZ_DeclarationPartC), typeof(CIT_WZ_DeclarationPartC), () => new CollectionTypeWrapper());

        [XmlElement("PartD")]
        public virtual ICollectionTypeWrapper PartD => GetProp(nameof(PartD), nameof(CIT_WZ_DeclarationPartD), typeof(CIT_WZ_DeclarationPartD), () => new CollectionTypeWrapper());

        [XmlElement("PartE")]
        public virtual ICollectionTypeWrapper PartE => GetProp(nameof(PartE), nameof(CIT_WZ_DeclarationPartE), typeof(CIT_WZ_DeclarationPartE), () => new CollectionTypeWrapper());

        /// <summary>
        /// Every part has three totals in a fixed order, an int SumSelectedX and then two doubles,
        /// SumSelectedWZX and SumSelectedYearX, the same pattern CIT8_Section_E_Declaration uses
        /// for its lists.
        /// </summary>
        [XmlElement("SumSelectedB")]
        public virtual ISimpleTypeWrapper<int> SumSelectedB => GetProp(nameof(SumSelectedB), () => new SimpleTypeWrapper<int>());

        /// <summary>
        /// The sums are double values, so they carry binary floating-point rounding.
        /// </summary>
        [XmlElement("SumSelectedWZB")]
        public virtual ISimpleTypeWrapper<double> SumSelectedWZB => GetProp(nameof(SumSelectedWZB), () => new SimpleTypeWrapper<double>());

        [XmlElement("SumSelectedYearB")]
        public virtual ISimpleTypeWrapper<double> SumSelectedYearB => GetProp(nameof(SumSelectedYearB), () => new SimpleTypeWrapper<double>());

        [XmlElement("SumSelectedC")]
        public virtual ISimpleTypeWrapper<int> SumSelectedC => GetProp(nameof(SumSelectedC), () => new SimpleTypeWrapper<int>());

        [XmlElement("SumSelectedWZC")]
        public virtual ISimpleTypeWrapper<double> SumSelectedWZC => GetProp(nameof(SumSelectedWZC), () => new SimpleTypeWrapper<double>());

        [XmlElement("SumSelectedYearC")]
        public virtual ISimpleTypeWrapper<double> SumSelectedYearC => GetProp(nameof(SumSelectedYearC), () => new SimpleTypeWrapper<double>());

        [XmlElement("SumSelectedD")]
        public virtual ISimpleTypeWrapper<int> SumSelectedD => GetProp(nameof(SumSelectedD), () => new SimpleTypeWrapper<int>());

        [XmlElement("SumSelectedWZD")]
        public virtual ISimpleTypeWrapper<double> SumSelectedWZD => GetProp(nameof(SumSelectedWZD), () => new SimpleTypeWrapper<double>());

        [XmlElement("SumSelectedYearD")]
        public virtual ISimpleTypeWrapper<double> SumSelectedYearD => GetProp(nameof(SumSelectedYearD), () => new SimpleTypeWrapper<double>());

        /// <summary>
        /// Part E closes the set, and its totals follow the same layout of one int and two doubles
        /// as parts B, C and D.
        /// </summary>
        [XmlElement("SumSelectedE")]
        public virtual ISimpleTypeWrapper<int> SumSelectedE => GetProp(nameof(SumSelectedE), () => new SimpleTypeWrapper<int>());

        [XmlElement("SumSelectedWZE")]
        public virtual ISimpleTypeWrapper<double> SumSelectedWZE => GetProp(nameof(SumSelectedWZE), () => new SimpleTypeWrapper<double>());

        [XmlElement("SumSelectedYearE")]
        public virtual ISimpleTypeWrapper<double> SumSelectedYearE => GetProp(nameof(SumSelectedYearE), () => new SimpleTypeWrapper<double>());
    }
}

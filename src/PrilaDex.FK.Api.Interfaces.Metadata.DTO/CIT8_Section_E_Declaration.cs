/*
 * Gathers the four row lists of section E and their totals into one metadata object. Each list is
 * fetched by GetProp with its property name, the name of its row class, the row class as a Type,
 * and a factory for an empty CollectionTypeWrapper. Each total is a simple wrapper fetched by name
 * alone. Nothing here computes the totals: they are stored values, set like any other property.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System;
using System.Xml.Serialization;

namespace PrilaDex.FK.Api.Interfaces.Metadata.DTO
{
    /// <summary>Section E of CIT-8 (lists E5.1-E5.3) in its metadata form, with the count and sums of the ticked rows of each list.</summary>
    public class CIT8_Section_E_Declaration : ComplexTypeWrapper
    {
        [XmlElement("Id")]
        public virtual ISimpleTypeWrapper<int> Id => GetProp(nameof(Id), () => new SimpleTypeWrapper<int>());

        /// <summary>
        /// The name string and the Type passed here must refer to the same row class; since they
        /// come from nameof and typeof, renaming CIT8_Section_E51_Declaration updates both
        /// together.
        /// </summary>
        [XmlElement("SectionE51")]
        public virtual ICollectionTypeWrapper SectionE51 => GetProp(nameof(SectionE51), nameof(CIT8_Section_E51_Declaration), typeof(CIT8_Section_E51_Declaration), () => new CollectionTypeWrapper());

        [XmlElement("SectionE52")]
        public virtual ICollectionTypeWrapper SectionE52 => GetProp(nameof(SectionE52), nameof(CIT8_Section_E52_Declaration), typeof(CIT8_Section_E52_Declaration), () => new CollectionTypeWrapper());

        /// <summary>
        /// List E53 is split into two lists, E53W and E53Z, and each has its own row class and its
        /// own three totals below.
        /// </summary>
        [XmlElement("SectionE53W")]
        public virtual ICollectionTypeWrapper SectionE53W => GetProp(nameof(SectionE53W), nameof(CIT8_Section_E53W_Declaration), typeof(CIT8_Section_E53W_Declaration), () => new CollectionTypeWrapper());

        [XmlElement("SectionE53Z")]
        public virtual ICollectionTypeWrapper SectionE53Z => GetProp(nameof(SectionE53Z), nameof(CIT8_Section_E53Z_Declaration), typeof(CIT8_Section_E53Z_Declaration), () => new CollectionTypeWrapper());

        /// <summary>
        /// Each list has three totals in the same order: an int SumSelectedX, then two doubles,
        /// SumSelectedWZX and SumSelectedYearX.
        /// </summary>
        [XmlElement("SumSelectedE51")]
        public virtual ISimpleTypeWrapper<int> SumSelectedE51 => GetProp(nameof(SumSelectedE51), () => new SimpleTypeWrapper<int>());

        [XmlElement("SumSelectedWZE51")]
        public virtual ISimpleTypeWrapper<double> SumSelectedWZE51 => GetProp(nameof(SumSelectedWZE51), () => new SimpleTypeWrapper<double>());

        /// <summary>
        /// GetProp gets its key from nameof, while the XmlElement text is a separate literal, so
        /// renaming a property changes the key but not the XML element name.
        /// </summary>
        [XmlElement("SumSelectedYearE51")]
        public virtual ISimpleTypeWrapper<double> SumSelectedYearE51 => GetProp(nameof(SumSelectedYearE51), () => new SimpleTypeWrapper<double>());

        [XmlElement("SumSelectedE52")]
        public virtual ISimpleTypeWrapper<int> SumSelectedE52 => GetProp(nameof(SumSelectedE52), () => new SimpleTypeWrapper<int>());

        [XmlElement("SumSelectedWZE52")]
        public virtual ISimpleTypeWrapper<double> SumSelectedWZE52 => GetProp(nameof(SumSelectedWZE52), () => new SimpleTypeWrapper<double>());

        [XmlElement("SumSelectedYearE52")]
        public virtual ISimpleTypeWrapper<double> SumSelectedYearE52 => GetProp(nameof(SumSelectedYearE52), () => new SimpleTypeWrapper<double>());

        [XmlElement("SumSelectedE53W")]
        public virtual ISimpleTypeWrapper<int> SumSelectedE53W => GetProp(nameof(SumSelectedE53W), () => new SimpleTypeWrapper<int>());

        [XmlElement("SumSelectedWZE53W")]
        public virtual ISimpleTypeWrapper<double> SumSelectedWZE53W => GetProp(nameof(SumSelectedWZE53W), () => new SimpleTypeWrapper<double>());

        [XmlElement("SumSelectedYearE53W")]
        public virtual ISimpleTypeWrapper<double> SumSelectedYearE53W => GetProp(nameof(SumSelectedYearE53W), () => new SimpleTypeWrapper<double>());

        [XmlElement("SumSelectedE53Z")]
        public virtual ISimpleTypeWrapper<int> SumSelectedE53Z => GetProp(nameof(SumSelectedE53Z), () => new SimpleTypeWrapper<int>());

        [XmlElement("SumSelectedWZE53Z")]
        public virtual ISimpleTypeWrapper<double> SumSelectedWZE53Z => GetProp(nameof(SumSelectedWZE53Z), () => new SimpleTypeWrapper<double>());

        [XmlElement("SumSelectedYearE53Z")]
        public virtual ISimpleTypeWrapper<double> SumSelectedYearE53Z => GetProp(nameof(SumSelectedYearE53Z), () => new SimpleTypeWrapper<double>());
    }
}

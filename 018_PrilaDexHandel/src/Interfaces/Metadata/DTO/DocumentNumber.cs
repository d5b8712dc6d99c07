/*
 * Wraps a document number as a ComplexTypeWrapper of five typed fields: number in series, number
 * text, department in series, period and an issued flag. Each field is read through GetProp, keyed
 * by the property name from nameof, with a factory for an empty SimpleTypeWrapper. The XmlElement
 * names repeat those property names. DocumentNumberLight mirrors the same five fields as plain
 * values.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;



namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    using PrilaDex.Common.Metadata.API;
	using System.Xml.Serialization;

    
    /// <summary>
    /// Metadane klasy DocumentNumber
    /// </summary>
    public class DocumentNumber : ComplexTypeWrapper
    {
        #region Definicje właściwości
        #region NumberInSeriesProperty

        /// <summary>
        /// As in DeliverySettlement, the XmlElement text and the nameof key are only equal because
        /// both spell the property name, so a rename must update both.
        /// </summary>
        [XmlElement("NumberInSeries")]
        public virtual ISimpleTypeWrapper<global::System.Int32> NumberInSeries
        {
            get { return GetProp(nameof(NumberInSeries), () => new SimpleTypeWrapper<global::System.Int32>()); }
        }

        #endregion
        #region NumberProperty

        [XmlElement("Number")]
        public virtual ISimpleTypeWrapper<global::System.String> Number
        {
            get { return GetProp(nameof(Number), () => new SimpleTypeWrapper<global::System.String>()); }
        }

        #endregion
        #region DepartmentInSeriesProperty

        [XmlElement("DepartmentInSeries")]
        public virtual ISimpleTypeWrapper<global::System.Int32> DepartmentInSeries
        {
            get { return GetProp(nameof(DepartmentInSeries), () => new SimpleTypeWrapper<global::System.Int32>()); }
        }

        #endregion
        #region PeriodProperty

        /// <summary>
        /// Period is Int16, unlike the Int32 fields, so its values are limited to the range -32768
        /// to 32767.
        /// </summary>
        [XmlElement("Period")]
        public virtual ISimpleTypeWrapper<global::System.Int16> Period
        {
            get { return GetProp(nameof(Period), () => new SimpleTypeWrapper<global::System.Int16>()); }
        }

        #endregion
        #region IsIssuedProperty

        [XmlElement("IsIssued")]
        public virtual ISimpleTypeWrapper<global::System.Boolean> IsIssued
        {
            get { return GetProp(nameof(IsIssued), () => new SimpleTypeWrapper<global::System.Boolean>()); }
        }

        #endregion
        #endregion
    }
}

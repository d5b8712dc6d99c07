/*
 * Describes one advance-invoice settlement position as a ComplexTypeWrapper whose 21 members are
 * get-only virtual properties, each holding a typed wrapper instead of a raw value. Every getter
 * passes GetProp two things: the property's own name, taken from nameof, and a factory that builds
 * an empty SimpleTypeWrapper of the matching type. The base class decides how the stored wrapper
 * is found or created. AdvanceInvoiceSettlementPositionLight has the same names and types as plain
 * values.
 */
using System;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Database.Interfaces;
using PrilaDex.Common.Application.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>
    /// Holds no state or logic of its own. Because no property has a setter, reads and writes go
    /// through the wrapper that each property returns.
    /// </summary>
    public class AdvanceInvoiceSettlementPosition : ComplexTypeWrapper
    {

        /// <summary>
        /// Each XmlElement attribute repeats the property name as a string literal, but the GetProp
        /// key comes from nameof. Renaming a property without editing its attribute leaves the XML
        /// element name and the key out of step.
        /// </summary>
        [System.Xml.Serialization.XmlElement("SalePositionData")]
        virtual public ISimpleTypeWrapper<string> SalePositionData { get { return GetProp(nameof(SalePositionData), () => new SimpleTypeWrapper<string>()); } }


        [System.Xml.Serialization.XmlElement("SaleOrdinalNumber")]
        virtual public ISimpleTypeWrapper<int> SaleOrdinalNumber { get { return GetProp(nameof(SaleOrdinalNumber), () => new SimpleTypeWrapper<int>()); } }


        [System.Xml.Serialization.XmlElement("SalePositionNodeId")]
        virtual public ISimpleTypeWrapper<int> SalePositionNodeId { get { return GetProp(nameof(SalePositionNodeId), () => new SimpleTypeWrapper<int>()); } }


        [System.Xml.Serialization.XmlElement("SalePositionValueGross")]
        virtual public ISimpleTypeWrapper<decimal> SalePositionValueGross { get { return GetProp(nameof(SalePositionValueGross), () => new SimpleTypeWrapper<decimal>()); } }


        /// <summary>
        /// Both gross sale-position values are decimal wrappers, like the amounts further down, so
        /// values moved between them need no conversion.
        /// </summary>
        [System.Xml.Serialization.XmlElement("SalePositionReleaseValueGross")]
        virtual public ISimpleTypeWrapper<decimal> SalePositionReleaseValueGross { get { return GetProp(nameof(SalePositionReleaseValueGross), () => new SimpleTypeWrapper<decimal>()); } }


        [System.Xml.Serialization.XmlElement("SalePositionProductShortcut")]
        virtual public ISimpleTypeWrapper<string> SalePositionProductShortcut { get { return GetProp(nameof(SalePositionProductShortcut), () => new SimpleTypeWrapper<string>()); } }


        [System.Xml.Serialization.XmlElement("SalePositionVatRateName")]
        virtual public ISimpleTypeWrapper<string> SalePositionVatRateName { get { return GetProp(nameof(SalePositionVatRateName), () => new SimpleTypeWrapper<string>()); } }


        [System.Xml.Serialization.XmlElement("Id")]
        virtual public ISimpleTypeWrapper<int> Id { get { return GetProp(nameof(Id), () => new SimpleTypeWrapper<int>()); } }


        /// <summary>
        /// DkzId is an int wrapper, like Id, ForeignOrderPositionId and ParentId. This class
        /// neither checks nor links these identifiers.
        /// </summary>
        [System.Xml.Serialization.XmlElement("DkzId")]
        virtual public ISimpleTypeWrapper<int> DkzId { get { return GetProp(nameof(DkzId), () => new SimpleTypeWrapper<int>()); } }


        [System.Xml.Serialization.XmlElement("ForeignOrderPositionId")]
        virtual public ISimpleTypeWrapper<int> ForeignOrderPositionId { get { return GetProp(nameof(ForeignOrderPositionId), () => new SimpleTypeWrapper<int>()); } }


        [System.Xml.Serialization.XmlElement("DocumentNumber")]
        virtual public ISimpleTypeWrapper<string> DocumentNumber { get { return GetProp(nameof(DocumentNumber), () => new SimpleTypeWrapper<string>()); } }


        /// <summary>
        /// DocumentDate is the only DateTime member. Its factory uses the default constructor, as
        /// every other property here does.
        /// </summary>
        [System.Xml.Serialization.XmlElement("DocumentDate")]
        virtual public ISimpleTypeWrapper<DateTime> DocumentDate { get { return GetProp(nameof(DocumentDate), () => new SimpleTypeWrapper<DateTime>()); } }


        /// <summary>
        /// AdvanceInvoiceAmount, ForSettlementAmount, SettlementAmount and RemainingAmount are
        /// independent decimal wrappers. Nothing in this class derives one from the others, so code
        /// that sets them must keep them consistent itself.
        /// </summary>
        [System.Xml.Serialization.XmlElement("AdvanceInvoiceAmount")]
        virtual public ISimpleTypeWrapper<decimal> AdvanceInvoiceAmount { get { return GetProp(nameof(AdvanceInvoiceAmount), () => new SimpleTypeWrapper<decimal>()); } }


        [System.Xml.Serialization.XmlElement("ForSettlementAmount")]
        virtual public ISimpleTypeWrapper<decimal> ForSettlementAmount { get { return GetProp(nameof(ForSettlementAmount), () => new SimpleTypeWrapper<decimal>()); } }


        [System.Xml.Serialization.XmlElement("SettlementAmount")]
        virtual public ISimpleTypeWrapper<decimal> SettlementAmount { get { return GetProp(nameof(SettlementAmount), () => new SimpleTypeWrapper<decimal>()); } }


        [System.Xml.Serialization.XmlElement("RemainingAmount")]
        virtual public ISimpleTypeWrapper<decimal> RemainingAmount { get { return GetProp(nameof(RemainingAmount), () => new SimpleTypeWrapper<decimal>()); } }


        [System.Xml.Serialization.XmlElement("IsSettled")]
        virtual public ISimpleTypeWrapper<bool> IsSettled { get { return GetProp(nameof(IsSettled), () => new SimpleTypeWrapper<bool>()); } }


        /// <summary>
        /// ExchangeRate is its own decimal wrapper; no amount in this class is converted with it.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ExchangeRate")]
        virtual public ISimpleTypeWrapper<decimal> ExchangeRate { get { return GetProp(nameof(ExchangeRate), () => new SimpleTypeWrapper<decimal>()); } }


        [System.Xml.Serialization.XmlElement("IsSet")]
        virtual public ISimpleTypeWrapper<bool> IsSet { get { return GetProp(nameof(IsSet), () => new SimpleTypeWrapper<bool>()); } }


        /// <summary>
        /// IsSet, IsElementOfSet and ParentId are separate wrappers, and no check here ties the
        /// flags to ParentId.
        /// </summary>
        [System.Xml.Serialization.XmlElement("IsElementOfSet")]
        virtual public ISimpleTypeWrapper<bool> IsElementOfSet { get { return GetProp(nameof(IsElementOfSet), () => new SimpleTypeWrapper<bool>()); } }


        [System.Xml.Serialization.XmlElement("ParentId")]
        virtual public ISimpleTypeWrapper<int> ParentId { get { return GetProp(nameof(ParentId), () => new SimpleTypeWrapper<int>()); } }

    }
}

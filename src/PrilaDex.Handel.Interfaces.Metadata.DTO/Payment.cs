// Part of the trade metadata DTOs (PrilaDex.Handel.Interfaces.Metadata.DTO) that no part of the first
// commit holds: the wrapper form of PaymentLight, one payment of a trade document (TradeBaseDocument.Payments).
using System;
using System.Xml.Serialization;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class Payment : ComplexTypeWrapper
    {
        /// <summary>Item name of a payment in a document's Payments and its document-number field.</summary>
        public const string RootXPath = "Payment";
        public const string DocumentNumberXPathSegment = "DocumentNumber";

        [XmlElement(nameof(Id))]
        public virtual ISimpleTypeWrapper<int> Id => GetProp<SimpleTypeWrapper<int>>(nameof(Id), () => new SimpleTypeWrapper<int>());
        [XmlElement(nameof(Date))]
        public virtual ISimpleTypeWrapper<DateTime> Date => GetProp<SimpleTypeWrapper<DateTime>>(nameof(Date), () => new SimpleTypeWrapper<DateTime>());
        [XmlElement(nameof(Amount))]
        public virtual ISimpleTypeWrapper<decimal> Amount => GetProp<SimpleTypeWrapper<decimal>>(nameof(Amount), () => new SimpleTypeWrapper<decimal>());
    }
}

// Part of the trade metadata DTOs (PrilaDex.Handel.Interfaces.Metadata.DTO) that no part of the first
// commit holds: the offer document in its wrapper form, written from its callers in 001 and 017.
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Enums;
using System;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>Price offer document with OfferPosition lines.</summary>
    public class OfferDocument : SaleBaseDocument
    {
        public const string RootXPath = "OfferDocument";

        public override string NotificationDataName => nameof(Tables.OF);

        [XmlElement("ContactId")]
        public virtual ISimpleTypeWrapper<int?> ContactId => GetProp(nameof(ContactId), () => new SimpleTypeWrapper<int?>());

        [XmlElement("ExpirationDate")]
        public virtual ISimpleTypeWrapper<DateTime> ExpirationDate => GetProp(nameof(ExpirationDate), () => new SimpleTypeWrapper<DateTime>());

        [XmlElement("OfferStatusId")]
        public virtual IDictionaryTypeWrapper<int?> OfferStatusId => GetProp(nameof(OfferStatusId), () => new DictionaryTypeWrapper<int?>());

        /// <summary>Tags of the offer, comma separated.</summary>
        [XmlElement("Tags")]
        public virtual ISimpleTypeWrapper<string> Tags => GetProp(nameof(Tags), () => new SimpleTypeWrapper<string>());

        [XmlElement("DocumentPositions")]
        [XmlArrayItem("OfferPosition", typeof(OfferPosition))]
        public override ICollectionTypeWrapper DocumentPositions => GetProp(nameof(DocumentPositions), nameof(OfferPosition), typeof(OfferPosition), () => new CollectionTypeWrapper());

        /// <summary>Offers are kept in OF.</summary>
        public override Tables GetDocumentTable() => Tables.OF;

        public override DocumentBaseTypeEnum GetDocumentBaseTypeEnum() => DocumentBaseTypeEnum.OfferDocument;
    }
}

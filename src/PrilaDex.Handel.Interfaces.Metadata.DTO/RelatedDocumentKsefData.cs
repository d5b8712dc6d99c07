// Part of the trade metadata DTOs (PrilaDex.Handel.Interfaces.Metadata.DTO) that no part of the first
// commit holds: what the FA(3) e-invoice reads from a document's related document (001 EArchiveInvoiceV3Service
// through RelatedDocumentLight.FA3TypPrzekazanejWartosci).
using System.Xml.Serialization;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>A related document item (TradeBaseDocument.RelatedDocuments) as the KSeF invoice reads it.</summary>
    public class RelatedDocumentKsefData : ComplexTypeWrapper
    {
        /// <summary>The FA(3) type of the value handed over with the related document (a dictionary element).</summary>
        [XmlElement(nameof(FA3TypPrzekazanejWartosci))]
        public virtual KsefTransferredValueType FA3TypPrzekazanejWartosci => GetProp<KsefTransferredValueType>(nameof(FA3TypPrzekazanejWartosci), () => new KsefTransferredValueType());
    }

    /// <summary>The FA(3) type of a transferred value: the dictionary element's symbol ("1", "2", ...).</summary>
    public class KsefTransferredValueType : ComplexTypeWrapper
    {
        [XmlElement(nameof(Symbol))]
        public virtual ISimpleTypeWrapper<string> Symbol => GetProp<SimpleTypeWrapper<string>>(nameof(Symbol), () => new SimpleTypeWrapper<string>());
    }
}

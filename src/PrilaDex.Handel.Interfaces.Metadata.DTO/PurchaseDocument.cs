// Part of the trade metadata DTOs (PrilaDex.Handel.Interfaces.Metadata.DTO) that no part of the first
// commit holds: the purchase document in its wrapper form, written from PurchaseBaseDocument and its callers.
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Enums;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>Purchase document (purchase invoice and its corrections) with PurchasePosition lines.</summary>
    public class PurchaseDocument : PurchaseBaseDocument
    {
        public const string RootXPath = "PurchaseDocument";

        [XmlElement("PurchaseRegister")]
        public virtual IDictionaryTypeWrapper<int> PurchaseRegister => GetProp(nameof(PurchaseRegister), () => new DictionaryTypeWrapper<int>());

        [XmlElement("ValueSettled")]
        public virtual ISimpleTypeWrapper<bool> ValueSettled => GetProp(nameof(ValueSettled), () => new SimpleTypeWrapper<bool>());

        [XmlElement("DocumentPositions")]
        [XmlArrayItem("PurchasePosition", typeof(PurchasePosition))]
        public override ICollectionTypeWrapper DocumentPositions => GetProp(nameof(DocumentPositions), nameof(PurchasePosition), typeof(PurchasePosition), () => new CollectionTypeWrapper());

        /// <summary>Purchase documents are ZK (kept in the table of DK), as the purchase document locks are.</summary>
        public override Tables GetDocumentTable() => Tables.ZK;

        /// <summary>The edit lock of a purchase document is that of the table of DK, which its save releases (owner 1, 16).</summary>
        public override int? LockOwner => 1;

        public override int? LockType => 16;

        public override DocumentBaseTypeEnum GetDocumentBaseTypeEnum() => DocumentBaseTypeEnum.PurchaseDocument;

        /// <summary>The VAT register of the document is its purchase register.</summary>
        public override int GetDocumentRegister() => PurchaseRegister.Value;

        /// <summary>
        /// Half of the VAT can go into the cost except on base type 70, whose cost is its gross
        /// value with no VAT share (see the cost calculation of purchase positions).
        /// </summary>
        public bool IsVat50EnabledForBaseType() => BaseType.Value != 70;
    }
}

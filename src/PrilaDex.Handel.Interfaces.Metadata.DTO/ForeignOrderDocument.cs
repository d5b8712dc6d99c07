// Part of the trade metadata DTOs (PrilaDex.Handel.Interfaces.Metadata.DTO) that no part of the first
// commit holds: the wrapper form of ForeignOrderDocumentLight, written from that class and its callers.
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Enums;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>Foreign order document in its metadata (wrapper) form; ForeignOrderDocumentLight is its plain-row form.</summary>
    public class ForeignOrderDocument : SaleBaseDocument
    {
        /// <summary>
        /// Same string as DocumentConstants.ForeignOrderDocument.XPath, but the two are separate
        /// literals, so a change to one must be made to the other.
        /// </summary>
        public const string RootXPath = "ForeignOrderDocument";

        /// <summary>
        /// nameof(Tables.ZO) turns into the member name "ZO" at compile time, so if the enum member
        /// is renamed, the notification data name stays in step with GetDocumentTable below.
        /// </summary>
        public override string NotificationDataName => nameof(Tables.ZO);

        /// <summary>
        /// Element names here are literals, while GetProp keys use nameof. Renaming a property
        /// changes its key but leaves the serialized element name as it was.
        /// </summary>
        [XmlElement("ManualSettlement")]
        public virtual ISimpleTypeWrapper<short> ManualSettlement => GetProp(nameof(ManualSettlement), () => new SimpleTypeWrapper<short>());

        /// <summary>
        /// The May* and *Exists flags are plain booleans held on the document; nothing in this
        /// class computes them.
        /// </summary>
        [XmlElement("MayCreateSaleDocument")]
        public virtual ISimpleTypeWrapper<bool> MayCreateSaleDocument => GetProp(nameof(MayCreateSaleDocument), () => new SimpleTypeWrapper<bool>());

        [XmlElement("MayCreateInventoryDocument")]
        public virtual ISimpleTypeWrapper<bool> MayCreateInventoryDocument => GetProp(nameof(MayCreateInventoryDocument), () => new SimpleTypeWrapper<bool>());

        [XmlElement("MayCreateAdvanceInvoice")]
        public virtual ISimpleTypeWrapper<bool> MayCreateAdvanceInvoice => GetProp(nameof(MayCreateAdvanceInvoice), () => new SimpleTypeWrapper<bool>());

        [XmlElement("AdvanceInvoiceExists")]
        public virtual ISimpleTypeWrapper<bool> AdvanceInvoiceExists => GetProp(nameof(AdvanceInvoiceExists), () => new SimpleTypeWrapper<bool>());

        [XmlElement("SaleDocumentExists")]
        public virtual ISimpleTypeWrapper<bool> SaleDocumentExists => GetProp(nameof(SaleDocumentExists), () => new SimpleTypeWrapper<bool>());

        [XmlElement("UseAdvanceInvoice")]
        public virtual ISimpleTypeWrapper<bool> UseAdvanceInvoice => GetProp(nameof(UseAdvanceInvoice), () => new SimpleTypeWrapper<bool>());

        /// <summary>
        /// A separate flag telling whether UseAdvanceInvoice may be edited; it is data and is not
        /// enforced here.
        /// </summary>
        [XmlElement("UseAdvanceInvoiceIsReadOnly")]
        public virtual ISimpleTypeWrapper<bool> UseAdvanceInvoiceIsReadOnly => GetProp(nameof(UseAdvanceInvoiceIsReadOnly), () => new SimpleTypeWrapper<bool>());

        [XmlElement("IsForeignOrderVersion")]
        public virtual ISimpleTypeWrapper<bool> IsForeignOrderVersion => GetProp(nameof(IsForeignOrderVersion), () => new SimpleTypeWrapper<bool>());

        [XmlElement("ForeignOrderVersionExists")]
        public virtual ISimpleTypeWrapper<bool> ForeignOrderVersionExists => GetProp(nameof(ForeignOrderVersionExists), () => new SimpleTypeWrapper<bool>());

        /// <summary>
        /// Overrides the base collection so that its items are typed ForeignOrderPosition. The item
        /// name and type passed to GetProp match the XmlArrayItem attribute, and both must stay in
        /// agreement.
        /// </summary>
        [XmlElement("DocumentPositions")]
        [XmlArrayItem("ForeignOrderPosition", typeof(ForeignOrderPosition))]
        public override ICollectionTypeWrapper DocumentPositions => GetProp(nameof(DocumentPositions), nameof(ForeignOrderPosition), typeof(ForeignOrderPosition), () => new CollectionTypeWrapper());

        /// <summary>Foreign orders are kept in ZO (ZW shares it).</summary>
        public override Tables GetDocumentTable() => Tables.ZO;

        /// <summary>
        /// Tells shared document code which kind this is; pairs with GetDocumentTable, and both are
        /// fixed per subclass.
        /// </summary>
        public override DocumentBaseTypeEnum GetDocumentBaseTypeEnum() => DocumentBaseTypeEnum.ForeignOrderDocument;
    }
}

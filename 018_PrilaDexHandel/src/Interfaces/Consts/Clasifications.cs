/*
 * Holds fixed Guid values, one per named field, grouped by area: sale and purchase documents,
 * foreign and own orders, offers, inventory documents, warehouse deliveries, products and
 * contractors. Most names come in a plain and a Definition form, and several areas also have
 * position-level entries. Each Guid is parsed from its string literal once, when the class is
 * first used. The fields are public static but not readonly, so any code can reassign one and
 * every later reader sees the new value.
 */
using System;

namespace PrilaDex.Handel.Interfaces.Consts
{
    /// <summary>
    /// Field order does not follow the pairing: some Definition fields appear far from their plain
    /// counterparts, so search by name rather than by position.
    /// </summary>
    public static class Clasifications
    {
        /// <summary>
        /// Sale documents have a plain and a Definition Guid for the document level here, and
        /// another such pair for positions below.
        /// </summary>
        public static Guid SaleDocumentsAdditionalFieldsClasificationGuid = new Guid("FD6D6B23-3792-4FE7-BCF7-D614D6CFD41E");
        public static Guid SaleDocumentsAdditionalFieldsClasificationDefinitionGuid = new Guid("3DA34DE1-F537-4110-949F-8F3A5947B0E1");
        public static Guid PurchaseDocumentsAdditionalFieldsClasificationGuid = new Guid("FF1153C3-3880-4CC5-B2C4-95E2D559E16E");
        public static Guid PurchaseDocumentsAdditionalFieldsClasificationDefinitionGuid = new Guid("DD4A4C7C-6F28-409E-B915-FC60739B3CAE");
        public static Guid ForeignOrdersAdditionalFieldsClasificationGuid = new Guid("B0086A7A-33C0-4149-AEEC-446FBBA2277D");
        public static Guid ForeignOrdersAdditionalFieldsClasificationDefinitionGuid = new Guid("5359CADE-FBC1-4F7F-A6C1-D373AA6FD631");
        public static Guid OwnOrdersAdditionalFieldsClasificationGuid = new Guid("762AA3DB-785B-4590-82F2-1844F043E431");
        /// <summary>
        /// The Products Definition field sits further down and is spelled Additonal, while this one
        /// is spelled Additional.
        /// </summary>
        public static Guid ProductsAdditionalFieldsClasificationGuid = new Guid("A084A74F-D016-46AC-842E-E5D6424E40F8");
        /// <summary>
        /// Inventory fields use the spelling Additonal; references must match each name exactly as
        /// declared.
        /// </summary>
        public static Guid InventoryDocumentsAdditonalFieldsClasificationGuid = new Guid("2B76A77D-0001-4918-ACD8-E00B7293A88B");
        public static Guid InventoryDocumentsAdditonalFieldsClasificationDefinitionGuid = new Guid("DD5FF219-90B1-49EC-AFB2-C91B32567812");
        public static Guid SaleDocumentsPositionsAdditionalFieldsClasificationGuid = new Guid("1E232F87-E89F-4040-995D-14CAEE0C5F40");
        public static Guid SaleDocumentsPositionsAdditionalFieldsClasificationDefinitionGuid = new Guid("EBB1D234-C22B-4053-BE18-A95767A9BB4A");
        public static Guid PurchaseDocumentsPositionsAdditionalFieldsClasificationGuid = new Guid("986387A0-EA4F-4FC5-B68E-E09A89E213FB");
        public static Guid PurchaseDocumentsPositionsAdditionalFieldsClasificationDefinitionGuid = new Guid("C0A06B43-745F-47FD-B0D0-90EC4490A8D0");
        public static Guid ForeignOrdersPositionsAdditionalFieldsClasificationGuid = new Guid("5372517A-209B-4692-A7AD-4B40E57D8B2C");
        public static Guid ForeignOrdersPositionsAdditionalFieldsClasificationDefinitionGuid = new Guid("C1BAABCA-B0BB-4CB9-BB94-22EE5BB128BC");
        public static Guid OwnOrdersPositionsAdditionalFieldsClasificationGuid = new Guid("5A219410-FE21-4BA0-A44E-B75603DD8ACF");
        public static Guid InventoryDocumentsPositionsAdditonalFieldsClasificationGuid = new Guid("655352F2-D710-43D8-A5D6-78D4C071DFDC");
        /// <summary>
        /// The warehouse delivery pair mixes spellings: the plain field says Additonal and its
        /// Definition field says Additional.
        /// </summary>
        public static Guid WarehouseDeliveryAdditonalFieldsClasificationGuid = new Guid("3B731AD4-F522-45BB-A830-92E7965168E2");
        public static Guid WarehouseDeliveryAdditionalFieldsClasificationDefinitionGuid = new Guid("E1EC8883-0A15-4528-8EE5-2E3486758577");
        public static Guid InventoryDocumentsPositionsAdditonalFieldsClasificationDefinitionGuid = new Guid("692D757D-099C-440D-9A70-8DC42F1731E9");
        public static Guid ProductsAdditonalFieldsClasificationDefinitionGuid = new Guid("2A9DEAAA-3A70-4EEE-AED7-DAB3F7ED614E");
        public static Guid ContractorsAdditonalFieldsClasificationGuid = new Guid("A3E4DB54-2E5D-4ADD-B420-A7D38B855518");
        public static Guid ContractorsAdditonalFieldsClasificationDefinitionGuid = new Guid("0D41BB24-3E3A-4E59-A5BC-E1824669653B");
        /// <summary>
        /// The own-orders Definition Guids are declared here, apart from their plain fields above.
        /// </summary>
        public static Guid OwnOrdersAdditionalFieldsClasificationDefinitionGuid = new Guid("AEF1DE1B-30D6-4ED7-A60F-BA921A7D6FB0");
        public static Guid OwnOrdersPositionsAdditionalFieldsClasificationDefinitionGuid = new Guid("8727349E-4B59-4EE4-931F-5569F6291B45");
        public static Guid OffersAdditionalFieldsClasificationDefinitionGuid = new Guid("EE404B8A-9B48-4A8F-8DA7-AA744A5EAAD8");
        public static Guid OffersPositionsAdditionalFieldsClasificationDefinitionGuid = new Guid("2DDC10D4-8C36-4391-8B37-F01B56261969");
        /// <summary>
        /// Offer fields use the singular Offer for the plain Guids and the plural Offers for the
        /// Definition Guids.
        /// </summary>
        public static Guid OfferAdditionalFieldsClasificationGuid = new Guid("BF538090-E157-4B54-96CC-6C094485BF44");
        public static Guid OfferAdditionalPositionFieldsClasificationGuid = new Guid("6612FC2C-9964-4DA3-BDA8-602E7FFB20E5");

        /// <summary>
        /// A second set of four offer Guids, each named like one above with an HMF suffix; the two
        /// sets are separate fields with different values.
        /// </summary>
        public static Guid OffersAdditionalFieldsClasificationDefinitionGuidHMF = new Guid("AC50CC2A-2F48-FA4F-AFA7-AACC443AD224");
        public static Guid OffersPositionsAdditionalFieldsClasificationDefinitionGuidHMF = new Guid("5FFC12C4-822F-EAC1-F897-FC924425AF25");
        public static Guid OfferAdditionalFieldsClasificationGuidHMF = new Guid("AF252190-F247-4AF5-9622-C6889985BC33");
        public static Guid OfferAdditionalPositionFieldsClasificationGuidHMF = new Guid("FC4FF24C-9AC5-DC88-8F90-222CCCE5FF22");
    }
}

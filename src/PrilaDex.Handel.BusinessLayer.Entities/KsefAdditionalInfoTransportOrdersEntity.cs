// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using Symfonia.PL.Common.eArchive.DTO.Enums;
using KsefTransportV2Ladunek = PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive.Enums.Fa.v3.KsefTransportV2Ladunek;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    /// <summary>A transport order of a document's KSeF additional information (HM.Ksef_AdditionalInfo_TransportOrders);
    /// the columns are those of the KSeF transport order DTO.</summary>
    public class KsefAdditionalInfoTransportOrdersEntity
    {
        public int Id { get; set; }
        public int? KsefAdditionalInfoId { get; set; }
        public KsefTransportV2RodzajTransportu? TransportType { get; set; }
        public string OtherTransportDescription { get; set; }
        public KsefTransportV2Ladunek? CargoDescription { get; set; }
        public string OtherCargoDescription { get; set; }
        public string TransportOrderNumber { get; set; }
        public string PackageUnit { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string CarrierName { get; set; }
        public int? CarrierTaxIdentifierType { get; set; }
        public string CarrierNip { get; set; }
        public string CarrierVatEuNumber { get; set; }
        public string CarrierOtherTaxIdentifier { get; set; }
        public string CarrierCountryCode { get; set; }
        public string CarrierCountry { get; set; }
        public string CarrierAddress { get; set; }
        public string CarrierGln { get; set; }
        public string OriginAddressCountry { get; set; }
        public string OriginAddressLine1 { get; set; }
        public string OriginAddressGLN { get; set; }
        public string IntermediateAddressCountry { get; set; }
        public string IntermediateAddressLine1 { get; set; }
        public string IntermediateAddressGLN { get; set; }
        public string DeliveryAddressCountry { get; set; }
        public string DeliveryAddressLine1 { get; set; }
        public string DeliveryAddressGLN { get; set; }
    }
}

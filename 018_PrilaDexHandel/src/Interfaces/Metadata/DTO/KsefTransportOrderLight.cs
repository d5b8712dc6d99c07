/*
 * Holds one transport order as a flat row of plain values: identifiers, transport and cargo codes,
 * a date range, carrier details, and origin, intermediate and delivery addresses. The static Props
 * list gives the row's property names as strings, built with nameof so each entry follows the
 * property it names. Props returns LocalProps alone, with nothing merged in from LightDataRow. Its
 * names are exactly the 28 listed here, one for every property below.
 */
using PrilaDex.Common.Metadata.API.Services;
using System;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class KsefTransportOrderLight : LightDataRow
    {
        /// <summary>
        /// Declared new and static, so it hides any Props on LightDataRow. Static members are not
        /// dispatched through a base-type reference, so a caller gets this list only when it names
        /// KsefTransportOrderLight at compile time.
        /// </summary>
        public new static string[] Props
        { get { return LocalProps; } }

        /// <summary>
        /// Each entry comes from nameof, so renaming a property renames its entry too. A newly
        /// added property needs a matching entry here, or it will not appear in Props. Props
        /// returns this one array instance, created once for the type, and does not copy it.
        /// </summary>
        protected new static readonly string [] LocalProps = new string[] {nameof(Id),
                                                                           nameof(IdKsefAdditionalInfo),
                                                                           nameof(TransportType)
                                                                          ,nameof(TransportOrderNumber)
                                                                          ,nameof(CargoDescription)
                                                                          ,nameof(PackageUnit)
                                                                          ,nameof(OtherTransportDescription)
                                                                          ,nameof(OtherCargoDescription)
                                                                          ,nameof(StartDate)
                                                                          ,nameof(EndDate)
                                                                          ,nameof(CarrierNip)
                                                                          ,nameof(CarrierName)
                                                                          ,nameof(CarrierCountry)
                                                                          ,nameof(CarrierAddress)
                                                                          ,nameof(CarrierGln)
                                                                          ,nameof(CarrierTaxIdentifierType)
                                                                          ,nameof(CarrierCountryCode)
                                                                          ,nameof(CarrierOtherTaxIdentifier)
                                                                          ,nameof(CarrierVatEuNumber)
                                                                          ,nameof(OriginAddressCountry)
                                                                          ,nameof(OriginAddressLine1)
                                                                          ,nameof(OriginAddressGLN)
                                                                          ,nameof(IntermediateAddressCountry)
                                                                          ,nameof(IntermediateAddressLine1)
                                                                          ,nameof(IntermediateAddressGLN)
                                                                          ,nameof(DeliveryAddressCountry)
                                                                          ,nameof(DeliveryAddressLine1)
                                                                          ,nameof(DeliveryAddressGLN)
        };
        
        public int Id { get; set; }
        /// <summary>
        /// Nullable, so a row can carry no value for this id. Id, by contrast, is a plain int and
        /// defaults to 0.
        /// </summary>
        public int? IdKsefAdditionalInfo { get; set; }
        /// <summary>
        /// TransportType is an int code, and OtherTransportDescription holds text beside it. The
        /// same pairing holds for CargoDescription and OtherCargoDescription.
        /// </summary>
        public int TransportType { get; set; }
        public string TransportOrderNumber { get; set; }
        public int CargoDescription { get; set; }
        public string PackageUnit { get; set; }
        public string OtherTransportDescription { get; set; }
        public string OtherCargoDescription { get; set; }
        /// <summary>
        /// StartDate and EndDate are both nullable, so either end of the range may be absent.
        /// Nothing here checks that StartDate comes before EndDate.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string CarrierNip { get; set; }
        public string CarrierName { get; set; }
        public string CarrierCountry { get; set; }
        public string CarrierAddress { get; set; }
        public string CarrierGln { get; set; }
        public int CarrierTaxIdentifierType { get; set; }
        public string CarrierCountryCode { get; set; }
        public string CarrierOtherTaxIdentifier { get; set; }
        public string CarrierVatEuNumber { get; set; }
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

/*
 * Describes a document as an XML tree rooted at SodDocument, in the shape XmlSerializer reads and
 * writes. The header class holds the scalar fields and four lists: positions, VAT-rate summaries,
 * related documents and payments, each modelled by a small class further down. Almost every value
 * type is nullable, so an element missing from the XML leaves the property null instead of zero or
 * false. Several properties carry XmlElement names spelled differently from the C# name, so
 * renaming such a property without keeping its attribute changes the XML contract.
 */
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.DTO.Cloud
{
    using System.Xml.Serialization;

    using Symfonia.Business.Cloud.Interfaces.DTO;

    /// <summary>
    /// Because XmlRoot names the root element, serialized output starts with SodDocument and
    /// deserialization expects that root element, not the class name.
    /// </summary>
    [XmlRoot("SodDocument")]
    public class SodDocumentPreviewDto
    {
        /// <summary>
        /// XML element names are case-sensitive, so without this attribute the property would only
        /// bind to an element spelled ExchangeRatePit and an ExchangeRatePIT element would be
        /// skipped.
        /// </summary>
        [XmlElement("ExchangeRatePIT")]
        public decimal? ExchangeRatePit { get; set; }

        /// <summary>
        /// The element name contains an underscore, which is why the property needs an explicit
        /// mapping.
        /// </summary>
        [XmlElement("JPK_V7")]
        public string JpkV7 { get; set; }

        /// <summary>
        /// Without this attribute the property would read and write an element spelled Jpk, not
        /// JPK.
        /// </summary>
        [XmlElement("JPK")]
        public int? Jpk { get; set; }

        public int? PurchaseRegister { get; set; }

        public bool? SelfTaxation { get; set; }

        public int? DueRegisterId { get; set; }

        public DateTime? ReceivedDate { get; set; }

        public DateTime? ForeignDocumentDate { get; set; }

        public string ForeignDocumentNumber { get; set; }

        public int? Id { get; set; }

        /// <summary>
        /// Nullable Guid: a document whose XML carries no Guid element keeps null here, not
        /// Guid.Empty.
        /// </summary>
        public Guid? Guid { get; set; }

        public int? SeriesNo { get; set; }

        public bool? IsCorrection { get; set; }

        public string DocumentTypeShortcut { get; set; }

        public string DocumentNumerationShortcut { get; set; }

        public bool? IsIssued { get; set; }

        public int? DocumentStatus { get; set; }

        public bool? HmImported { get; set; }

        public bool? Archived { get; set; }

        public bool? FkExported { get; set; }

        public bool? IsCreatedFromForeignOrder { get; set; }

        public bool? Corrected { get; set; }

        public bool? Canceled { get; set; }

        public bool? IsActive { get; set; }

        public int? MigrationStatus { get; set; }

        public int? ContractorId { get; set; }

        public int? DepartmentId { get; set; }

        public string AccountingPattern { get; set; }

        public int? IssuerId { get; set; }

        public int? DepartmentInSeries { get; set; }

        public int? Period { get; set; }

        /// <summary>
        /// Maps the upper-case RDFStatus element onto the Pascal-cased property.
        /// </summary>
        [XmlElement("RDFStatus")]
        public int? RdfStatus { get; set; }

        public int? ReceiverId { get; set; }

        public string ReceiverAddressName { get; set; }

        public int? PayRegistryId { get; set; }

        public int? PaymentFormClientId { get; set; }

        /// <summary>
        /// This and the next two properties map the PLN-suffixed element names, which use upper
        /// case, onto the Pln-suffixed properties.
        /// </summary>
        [XmlElement("ValuePLN")]
        public decimal? ValuePln { get; set; }

        [XmlElement("ValueGrossPLN")]
        public decimal? ValueGrossPln { get; set; }

        [XmlElement("ValueVatPLN")]
        public decimal? ValueVatPln { get; set; }

        public decimal? ExchangeRate { get; set; }

        public DateTime? InRegisterDate { get; set; }

        public int? InventorySettlementStatus { get; set; }

        public int? PublishInventoryDocumentMode { get; set; }

        public int? CashSettled { get; set; }

        public int? RegisterMethod { get; set; }

        public int? CalculateVatMethod { get; set; }

        public int? KindId { get; set; }

        public int? PriceKind { get; set; }

        public int? CatalogId { get; set; }

        public int? Marker { get; set; }

        public bool? IsIssuedByBuyer { get; set; }

        public decimal? PaymentsSum { get; set; }

        public decimal? ToPay { get; set; }

        public bool? IsVatModifiedManually { get; set; }

        public int? DigitalInvoice { get; set; }

        public bool? RelatedToInventoryDocument { get; set; }

        public bool? RelatedToOwnOrderDocument { get; set; }

        public string Attachments { get; set; }

        public int? BaseType { get; set; }

        /// <summary>
        /// Pole zawiera numer dokumentu wyświetlany w kolumnie Nr dok.
        /// </summary>
        public string NumberKsef { get; set; }

        /// <summary>
        /// Pole zawiera datę wystawienia dokumentu wyświetlaną w kolumnie Data wyst.
        /// </summary>
        public string DataWystawieniaKsef { get; set; }

        /// <summary>
        /// Status dokumentu B2B
        /// </summary>
        public int? StatusKsef { get; set; }

        public string Name { get; set; }

        public string DocumentNumber { get; set; }

        public DateTime? IssueDate { get; set; }

        public DateTime? OperationDate { get; set; }

        public string Currency { get; set; }

        public decimal? Value { get; set; }

        public decimal? ValueVat { get; set; }

        public decimal? ValueGross { get; set; }

        public DateTime? PaymentDeadline { get; set; }

        public int? TaxpayerRegistry { get; set; }

        public int? VoluntarySplitPayment { get; set; }

        public bool? SplitPayment { get; set; }

        public string DocumentStatusDescription { get; set; }

        /// <summary>
        /// Pole przejściowe na opis dokumentu przychodzącego z SODA.
        /// </summary>
        public string Description { get; set; }

        public string IssuerLogin { get; set; }

        public string RecipientPerson { get; set; }
        
        /// <summary>
        /// Pole w wersji przejściowej z dodatkowymi informacjami o dokumentzie
        /// </summary>
        public string AdditionalDocumentData { get; set; }

        #region Lists

        /// <summary>
        /// Both contractor blocks start as empty instances, so code reading a newly constructed
        /// preview can access their members without null checks.
        /// </summary>
        public ContractorData ContractorData { get; set; } = new ContractorData();
        
        public ContractorData ReceiverData { get; set; } = new ContractorData();

        /// <summary>
        /// The lists also start empty, so an object built in code with no positions, rates, related
        /// documents or payments serializes empty list elements and can be enumerated without null
        /// checks.
        /// </summary>
        public List<SodPosition> DocumentPositions { get; set; } = new List<SodPosition>();

        public List<VatRate> VatRates { get; set; } = new List<VatRate>();

        public List<RelatedDocument> RelatedDocuments { get; set; } = new List<RelatedDocument>();

        public List<Payment> Payments { get; set; } = new List<Payment>();
        #endregion
    }

    /// <summary>
    /// One line of the document. The nullable flags distinguish correction positions, newly added
    /// corrective positions, positions being corrected and positions belonging to a set; an absent
    /// flag stays null rather than false.
    /// </summary>
    public class SodPosition
    {
        public int? Id { get; set; }

        public int? OrdinalNumber { get; set; }

        public string ProductShortcut { get; set; }

        public string Description { get; set; }

        public decimal? Quantity { get; set; }

        public string UnitOfMeasurement { get; set; }

        public decimal? Price { get; set; }

        public decimal? Value { get; set; }

        public int? VatRateId { get; set; }

        public decimal? ValueVat { get; set; }

        public decimal? ValueGross { get; set; }

        public bool? IsCorrectionPosition { get; set; }

        // Nowa pozycja korygująca
        public bool? IsNewCorrectPosition { get; set; }

        // Pozycja korygowana
        public bool? IsCorrectedPosition { get; set; }

        // Pozycja wchodzi w skład Zestawu
        public bool? IsElementOfSet { get; set; }

        // Numer porządowy pozycji nadawany przez użytkownika
        public int? UserOrdinalNumber { get; set; }
    }

    /// <summary>
    /// One VAT-rate summary of the document, carrying net, VAT and gross amounts both in the
    /// document currency and in PLN.
    /// </summary>
    public class VatRate
    {
        public int? Id { get; set; }

        public string Code { get; set; }

        public decimal? Value { get; set; }

        /// <summary>
        /// The PLN fields of this class use the same upper-case element names as the header class.
        /// </summary>
        [XmlElement("ValuePLN")]
        public decimal? ValuePln { get; set; }

        public decimal? ValueGross { get; set; }

        [XmlElement("ValueGrossPLN")]
        public decimal? ValueGrossPln { get; set; }

        public decimal? ValueVat { get; set; }
        /// <summary>
        /// Flaga oznaczająca, czy VAT został zmodyfikowany ręcznie
        /// </summary>
        public bool IsVatModifiedManually { get; set; }
        /// <summary>
        /// Unlike the other members of this class, the manual-modification flag above is a plain
        /// bool, so a rate whose XML lacks that element reads as false, not null.
        /// </summary>
        [XmlElement("ValueVatPLN")]
        public decimal? ValueVatPln { get; set; }
    }

    /// <summary>
    /// A document linked to this one, given by its type and number as strings, with no id.
    /// </summary>
    public class RelatedDocument
    {
        public string DocumentType { get; set; }

        public string Number { get; set; }
    }

    /// <summary>
    /// One payment, carrying only its amount, which is nullable like the header values.
    /// </summary>
    public class Payment
    {
        public decimal? Amount { get; set; }
    }
}

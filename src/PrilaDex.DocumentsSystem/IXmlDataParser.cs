using System;
using System.Xml;
using PrilaDex.DocumentsSystem.BO.Feature;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem
{
    /// <summary>
    /// Reads and writes the contractors (issuer, recipient) in the XML data of documents.
    /// </summary>
    public interface IXmlDataParser
    {
        IResult GetContractorIssuerId(XmlDocument docXml, out IIdentifier contractorId);
        IResult GetContractorRecipientId(XmlDocument docXml, out IIdentifier contractorId);
        IResult SetContractorIssuer4Document(XmlDocument docXml, IRepositoryContractor contractor);
        IResult SetContractorRecipient4Document(XmlDocument docXml, IRepositoryContractor contractor);
    }

    /// <summary>
    /// Checks, without reading them out, that the XML data of a document hold its subject, invoice kind and date of receipt.
    /// </summary>
    public interface ITryXmlDataParser
    {
        IResult TrySubjectForPurchaseDocument(XmlDocument docXml);
        IResult TryInvoiceKindForCommercialDocument(XmlDocument docXml);
        IResult TryDateOfReceiptForPurchaseDocument(XmlDocument docXml);
    }

    /// <summary>
    /// Reads the further data of an e-invoice's XML: its KSeF attributes and the recipient's own number of it.
    /// </summary>
    public interface IExtendedDataXmlParser
    {
        IResult GetKsefAttributes(XmlDocument xmlDocument, out KsefFeatures ksefFeatures);
        IResult GetOwnDocumentNumber(XmlDocument xmlDocument, out String ownNumber);
    }

    /// <summary>
    /// The XML data parser of the running program, set once at start (<see cref="InitializeParser"/>).
    /// </summary>
    public static class DocumentsXmlDataParser
    {
        private static IXmlDataParser parser;

        public static void InitializeParser(IXmlDataParser xmlDataParser)
        {
            parser = xmlDataParser ?? throw new ArgumentNullException(nameof(xmlDataParser));
        }

        private static IXmlDataParser Parser => parser ?? throw new InvalidOperationException("Nie zainicjowano parsera danych XML dokumentów.");

        public static IResult GetContractorIssuerId(XmlDocument docXml, out IIdentifier contractorId) => Parser.GetContractorIssuerId(docXml, out contractorId);
        public static IResult GetContractorRecipientId(XmlDocument docXml, out IIdentifier contractorId) => Parser.GetContractorRecipientId(docXml, out contractorId);
        public static IResult SetContractorIssuer4Document(XmlDocument docXml, IRepositoryContractor contractor) => Parser.SetContractorIssuer4Document(docXml, contractor);
        public static IResult SetContractorRecipient4Document(XmlDocument docXml, IRepositoryContractor contractor) => Parser.SetContractorRecipient4Document(docXml, contractor);
    }
}

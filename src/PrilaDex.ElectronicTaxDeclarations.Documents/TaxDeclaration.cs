using System;
using System.Globalization;
using System.Linq;
using PrilaDex.Documents;
using PrilaDex.DocumentsSystem;
using Symfonia.Common.Defs;

namespace PrilaDex.ElectronicTaxDeclarations.Documents
{
    /// <summary>
    /// Electronic tax declaration: the form (code, variant, period, tax office), its taxpayer and remitter among the
    /// subjects, the declaration file as its electronic attachment and the official receipt (UPO), and its state on
    /// the e-declarations gateway; the values are kept among the document's properties.
    /// </summary>
    public class TaxDeclaration : PrilaDex.DocumentsSystem.Document, ITaxDeclaration2
    {
        private IDocumentSubject taxPayer;
        private IDocumentSubject taxRemitter;

        public TaxDeclaration() : base(new CIdentifier(DocumentsSystem.DocumentsHierarchy.Types.Own.Declarations.Tax.Guid)) { }

        public TaxDeclaration(IDocument document) : base(document)
        {
            if (document is ITaxDeclaration declaration)
            {
                taxPayer = declaration.TaxPayer;
                taxRemitter = declaration.TaxRemitter;
            }
        }

        public string FormCode { get => GetString(nameof(FormCode)); set => SetString(nameof(FormCode), value); }
        public short FormVariant { get => (short)GetInt(nameof(FormVariant)).GetValueOrDefault(); set => SetInt(nameof(FormVariant), value); }
        public string TaxOfficeCode { get => GetString(nameof(TaxOfficeCode)); set => SetString(nameof(TaxOfficeCode), value); }
        public DateTime? FromDate { get => GetDate(nameof(FromDate)); set => SetDate(nameof(FromDate), value); }
        public DateTime? ToDate { get => GetDate(nameof(ToDate)); set => SetDate(nameof(ToDate), value); }
        public int Year { get => GetInt(nameof(Year)).GetValueOrDefault(); set => SetInt(nameof(Year), value); }
        public short? Month { get => (short?)GetInt(nameof(Month)); set => SetInt(nameof(Month), value); }
        public short? Quarter { get => (short?)GetInt(nameof(Quarter)); set => SetInt(nameof(Quarter), value); }
        public string ForPeriod { get => GetString(nameof(ForPeriod)); set => SetString(nameof(ForPeriod), value); }
        public FormSubmittingPurpose SubmittingPurpose { get => (FormSubmittingPurpose)GetInt(nameof(SubmittingPurpose)).GetValueOrDefault(); set => SetInt(nameof(SubmittingPurpose), (int)value); }

        /// <summary>Taxpayer subject; setting it replaces the previous one among the subjects.</summary>
        public IDocumentSubject TaxPayer { get => taxPayer; set => taxPayer = _Replace(taxPayer, value); }

        /// <summary>Subject that hands the declaration in for the taxpayer; setting it replaces the previous one.</summary>
        public IDocumentSubject TaxRemitter { get => taxRemitter; set => taxRemitter = _Replace(taxRemitter, value); }

        public bool IsValid { get => GetBool(nameof(IsValid)); set => SetBool(nameof(IsValid), value); }
        public bool IsSigned { get => GetBool(nameof(IsSigned)); set => SetBool(nameof(IsSigned), value); }
        public bool IsSent { get => GetBool(nameof(IsSent)); set => SetBool(nameof(IsSent), value); }
        public bool IsConfirmed { get => GetBool(nameof(IsConfirmed)); set => SetBool(nameof(IsConfirmed), value); }
        public bool IsRejected { get => GetBool(nameof(IsRejected)); set => SetBool(nameof(IsRejected), value); }
        public int ErrorCode { get => GetInt(nameof(ErrorCode)).GetValueOrDefault(); set => SetInt(nameof(ErrorCode), value); }
        public string ErrorDescription { get => GetString(nameof(ErrorDescription)); set => SetString(nameof(ErrorDescription), value); }
        public IIdentifier InternalStateId { get => GetIdentifier(nameof(InternalStateId)) ?? new CIdentifier(); set => SetIdentifier(nameof(InternalStateId), value); }

        /// <summary>The declaration file as handed in.</summary>
        public IAttachment OriginalContent { get => GetAttachment(AttachmentType.Electronic); set => SetAttachment(AttachmentType.Electronic, value); }

        /// <summary>Official receipt (UPO) of the gateway.</summary>
        public IAttachment Upo { get => GetAttachment(AttachmentType.Resource); set => SetAttachment(AttachmentType.Resource, value); }

        public Guid? EDeclarationGuid
        {
            get { string value = GetString(nameof(EDeclarationGuid)); return value == null ? (Guid?)null : new Guid(value); }
            set => SetString(nameof(EDeclarationGuid), value?.ToString());
        }
        public DateTime? EDeclarationSentDate { get => GetDate(nameof(EDeclarationSentDate)); set => SetDate(nameof(EDeclarationSentDate), value); }
        public DateTime? EDeclarationIsSendingDateLastTry { get => GetDate(nameof(EDeclarationIsSendingDateLastTry)); set => SetDate(nameof(EDeclarationIsSendingDateLastTry), value); }
        public DateTime? EDeclarationIsGettingStatusesDateLastTry { get => GetDate(nameof(EDeclarationIsGettingStatusesDateLastTry)); set => SetDate(nameof(EDeclarationIsGettingStatusesDateLastTry), value); }
        public string EDeclarationState { get => GetString(nameof(EDeclarationState)); set => SetString(nameof(EDeclarationState), value); }

        public GateType GateType
        {
            get { string value = GetString(nameof(GateType)); return value == null ? GateType.Unknown : (GateType)Enum.Parse(typeof(GateType), value); }
            set => SetString(nameof(GateType), value.ToString());
        }

        public string ReferenceNumber { get => GetString(nameof(ReferenceNumber)); set => SetString(nameof(ReferenceNumber), value); }

        /// <summary>The form code and variant, the period it is for and the document's number.</summary>
        public string DocumentNameToModulesRecognition
        {
            get
            {
                string form = string.IsNullOrEmpty(FormCode) ? null : FormCode + (FormVariant > 0 ? "(" + FormVariant.ToString(CultureInfo.InvariantCulture) + ")" : string.Empty);
                string period = !string.IsNullOrEmpty(ForPeriod) ? ForPeriod
                    : Month.HasValue ? Month.Value.ToString("00", CultureInfo.InvariantCulture) + "/" + Year.ToString(CultureInfo.InvariantCulture)
                    : Quarter.HasValue ? Quarter.Value.ToString(CultureInfo.InvariantCulture) + "/" + Year.ToString(CultureInfo.InvariantCulture)
                    : Year > 0 ? Year.ToString(CultureInfo.InvariantCulture) : null;
                return string.Join(" ", new[] { form, period, Number }.Where(p => !string.IsNullOrEmpty(p)));
            }
        }

        private int? GetInt(string name)
        {
            string value = GetString(name);
            return value == null ? (int?)null : int.Parse(value, CultureInfo.InvariantCulture);
        }

        private void SetInt(string name, int? value) => SetString(name, value?.ToString(CultureInfo.InvariantCulture));

        private IDocumentSubject _Replace(IDocumentSubject old, IDocumentSubject value)
        {
            if (old != null)
                Subjects.Remove(old);
            if (value != null)
                Subjects.Add(value);
            return value;
        }

        public System.Security.Cryptography.X509Certificates.X509Certificate2 Certificate
        {
            get
            {
                string text = _OriginalContentElement("X509Certificate")?.InnerText;
                return string.IsNullOrWhiteSpace(text) ? null
                    : new System.Security.Cryptography.X509Certificates.X509Certificate2(Convert.FromBase64String(text.Trim()));
            }
        }

        public PrilaDex.ElectronicTaxDeclarations.AuthorizationData AuthorizationData
        {
            get
            {
                System.Xml.XmlElement auth = _OriginalContentElement("DaneAutoryzujace");
                if (auth == null)
                    return null;
                string Value(string name) => auth.GetElementsByTagName(name, "*").Cast<System.Xml.XmlNode>().FirstOrDefault()?.InnerText.Trim();
                string pesel = Value("PESEL");
                DateTime.TryParseExact(Value("DataUrodzenia"), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime birth);
                decimal.TryParse(Value("Kwota"), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal amount);
                return new PrilaDex.ElectronicTaxDeclarations.AuthorizationData
                {
                    IdentifierType = pesel != null ? PrilaDex.ElectronicTaxDeclarations.IdentifierType.Pesel : PrilaDex.ElectronicTaxDeclarations.IdentifierType.Nip,
                    Nip = Value("NIP"),
                    Pesel = pesel,
                    FirstName = Value("ImiePierwsze"),
                    LastName = Value("Nazwisko"),
                    DateOfBirth = birth,
                    AmountOfIncome = amount
                };
            }
        }

        /// <summary>The first element of the local name in the declaration file as handed in (any namespace).</summary>
        private System.Xml.XmlElement _OriginalContentElement(string localName)
        {
            System.IO.Stream content = OriginalContent?.Content;
            if (content == null)
                return null;
            if (content.CanSeek)
                content.Position = 0;
            var xml = new System.Xml.XmlDocument();
            xml.Load(content);
            if (content.CanSeek)
                content.Position = 0;
            return xml.GetElementsByTagName(localName, "*").OfType<System.Xml.XmlElement>().FirstOrDefault();
        }
    }
}

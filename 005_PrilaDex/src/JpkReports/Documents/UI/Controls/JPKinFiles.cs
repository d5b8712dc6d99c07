/*
 * Exposes a JPK declaration through IJpkReportRecord. The expression-bodied members read a wrapped
 * JpkReportRecord, which GetInfo replaces with what JpkReadersGroup.ReadJpkFileInfo reads from a
 * file path. Beside these, the class has its own read-only properties backed by private fields
 * that the parameterless constructor initialises. Helpers reach the declaration, signature and UPO
 * files through paths held by a JpkFiles instance. Most methods return a CResult that collects
 * exceptions instead of throwing them.
 */
using System;
using System.IO;
using System.Xml;										// na potrzeby odczytu obsługi xml
using System.Security.Cryptography.X509Certificates;	// na potrzeby certyfikatu
using System.Text;										// na potrzeby pobierania szyfrowania

using Symfonia.Common.Defs;								// na potrzeby definicji wyników

using PrilaDex.JPK.ApplicationLayer.Domain;
using PrilaDex.ElectronicTaxDeclarations;

using PrilaDex.Documents;
using JpkReportRecord = PrilaDex.JPK.ApplicationLayer.Domain.JpkReportRecord;

namespace PrilaDex.JpkReports.Documents.UI.Controls
{
	/// <summary>
	/// Several names exist twice. The public Repository, Module, Code, SubmittingPurpose and
	/// ReferenceNumber read private fields, while the explicit IJpkReportRecord versions read
	/// m_record, so the value depends on whether the object is used through the class or through
	/// the interface.
	/// </summary>
	public class JpkInFiles : IJpkReportRecord
	{
		/// <summary>
		/// Creates a reader and an empty record, so the interface getters return the empty record's
		/// values before GetInfo runs.
		/// </summary>
		public JpkInFiles()
		{
            m_reader = new JpkReadersGroup();
            m_record = new JpkReportRecord();

            repository = module = name = code = taxOfficeId
                = null;
            version = 0;
            submittingPurpose = default(FormSubmittingPurpose);
            reportYear = null;
            reportPeriod = Months.None;
            taxRemitter = taxPayer = null;
            certificate = null;
            createdTime = sentTime = null;
            referenceNumber = null;
            cutOffDate = null;
            // Status flags start false and validity starts null, so a fresh object reports
            // unsigned, unsent, unconfirmed and unchecked.
            signed = sent = confirmed = false;
            valid = null;
            responseTime = null;
            statusCode = 0;
			statusDescription = null;
            statusGate = 0;
            jpkFiles = null;
		}

        /// <summary>
        /// Konstruktor ułatwiający pracę z deklaracjami, znajdującymi się w bazie.
        /// </summary>
        /// <param name="record"></param>
        public JpkInFiles(JpkReportRecord record)
        {
            // Only the record is assigned here; the reader and all other fields keep their default
            // values.
            m_record = record;
        }

	    #region dane

        private JpkReadersGroup m_reader;
        /// <summary>
        /// Source of the expression-bodied interface members; GetInfo replaces it on each read.
        /// </summary>
        private JpkReportRecord m_record;

        public string Name
		{ get { return name; } }

		public string Repository
		{ get { return repository; } }

		public string Module
		{ get { return module; } }

		public string Code
		{ get { return code; } }

		/// Struktura
		public int Version
		{ get { return version; } }

		/// Cel
		public int SubmittingPurpose
		{ get { return (int) submittingPurpose; } }

		/// Urząd
		public string TaxOfficeId
		{ 
			get { return taxOfficeId; }
		}

		/// Okres - rok
		public Int32? ReportYear
		{	
			get { return reportYear; }
		}
		
		/// Okres - miesiące
		public Months ReportPeriod
		{ 
			get { return reportPeriod; }
		}

		/// Płatnik
		public ITaxPayer TaxRemitter
		{ 
			get { return taxRemitter; }
		}

		/// Podatnik
		public ITaxPayer TaxPayer
		{ 
			get { return taxPayer; }
		}

		/// Data utworzenia
		public DateTime? CreatedTime
		{
			get { return createdTime; }
		}

		/// Certyfikat osoby która podpisała
		public X509Certificate2 Certificate
		{
			get { return certificate; }
		}

		/// UPO - numer referencyjny
		public string ReferenceNumber
		{
			get { return referenceNumber; }
		}

		/// UPO - Data wysłania
		public DateTime? SentTime
		{
			get { return sentTime; }
		}

		public TimeSpan? ResponseTime
		{
			get { return responseTime; }
		}

		/// Status - kod
		public int StatusCode
		{
			get { return statusCode; }
		}

		/// Status - opis
		public string StatusDescription
		{
			get { return statusDescription; }
		}

		/// Status - kod bramki
		public int StatusGate
		{
			get { return statusGate; }
		}

		public DateTime? CutOffDate
		{
			get { return cutOffDate; }
		}

		/// <summary>
		/// Status deklaracji:
        ///		(null) - nie wiadomo, nie sprawdzano
        ///		true   - deklaracja poprawna
        ///		false  - deklaracja niepoprawna
		/// </summary>
		public bool? Valid
		{
			get { return valid; }
		}

		public bool Signed
		{
			get { return signed; }
		}

		public bool Sent
		{
			get { return sent; }
		}

		public bool Confirmed
		{
			get { return confirmed; }
		}

        #endregion               

        #region metody

        /// <summary>
        /// On success m_record becomes the record read from the path; on an exception the previous
        /// record stays and the exception goes into the result.
        /// </summary>
        public IResult GetInfo(string jpkPath)
        {
            CResult result = new CResult("JpkInFiles.GetInfo");

            try
            {
                m_record = m_reader.ReadJpkFileInfo(jpkPath);
            }
            catch (Exception exception)
            {
                result.Add(exception);
            }

            return result;
        }

        public IResult GetInfo(Guid jpkId)
        {
            CResult result = new CResult("JpkInFiles.GetInfo");

            try
            {
                throw new NotImplementedException();
            }
            catch (Exception exception)
            {
                result.Add(exception);
            }

            return result;
        }

        /// <summary>
        /// Uaktualnia dane o bieżącej deklaracji.
        /// </summary>
        /// <returns></returns>
        public IResult Update()
        {
            // The path is read before GetInfo's try block is entered, so a null jpkFiles throws to
            // the caller rather than ending up in the result.
            return GetInfo(this.jpkFiles.JpkPath);
        }

        /// <summary>
        /// Waliduje bieżącą deklarację.
        /// </summary>
        /// <returns></returns>
        public IResult Validate()
        {
            var result = new CResult("JpkInFiles.Validate");
            return result;
        }

        /// <summary>
        /// Zwraca odpowiedznią deklarację.
        /// </summary>
        /// <param name="declaration"></param>
        /// <returns></returns>
        public IResult GetDeclaration(out string declaration)
        {
            declaration = null;
            CResult result = new CResult("DeclarationInFiles.GetDeclaration");

            try
            {
                // Reads the whole declaration as one string; StreamReader detects the encoding
                // from a byte order mark and otherwise uses UTF-8.
                using (StreamReader sr = new StreamReader(this.jpkFiles.JpkPath))
                {
                    declaration = sr.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                // Reset on failure so that the caller never gets partial text together with an
                // error.
                declaration = null;
                result.Add(ex);
            }

            

            return result;
        }

        public IResult GetUPO(out string upo)
		{
			upo = null;
			CResult result = new CResult("JpkInFiles.GetUPO");
            

            return result;
		}

	    public IAttachment GetUPO()
	    {
	        // No CResult here: any exception from jpkFiles or AttachmentFile reaches the caller,
	        // and the same holds for GetSign.
	        var attachment = new AttachmentFile(jpkFiles.UpoPath);

	        return attachment;
	    }

        public IAttachment GetSign()
        {
            var attachment = new AttachmentFile(jpkFiles.SignedPath);
            return attachment;
        }

        public IResult GetCertificate(out X509Certificate2 certficate)
		{
			certficate = null;
			CResult result = new CResult("JpkInFiles.GetCertificate");

			try
			{
				XmlDocument doc = new XmlDocument();
				// With XmlResolver set to null, Load resolves no external DTDs or entities
				// referenced by the signed file.
				doc.PreserveWhitespace = false;
				doc.XmlResolver = null;

				doc.Load(this.jpkFiles.SignedPath);

				// The match is on the literal qualified name, so the certificate element must use
				// the ds prefix.
				XmlNodeList list = doc.GetElementsByTagName("ds:X509Certificate");
				// Exactly one element is required; none or several leave certficate null and the
				// result without an error.
				if (list != null && list.Count == 1)
				{
					XmlNode node = list.Item(0);
					// The element's text is base64 certificate data; malformed text makes
					// FromBase64String throw, and the catch records it.
					byte[] certificateBase64 = Convert.FromBase64String(node.InnerText);
					certficate = new X509Certificate2(certificateBase64);
				}
			} 
			catch(Exception exc)
			{
				certficate = null;
				result.Add(exc);
			}

			return result;
		}

		#endregion

		#region pola

        /// <summary>
        /// Supplies the file paths for Update, GetDeclaration, GetUPO, GetSign and GetCertificate.
        /// </summary>
        private JpkFiles jpkFiles;

		private string  repository;
		private string  module;

		private string     name;
		private string     referenceNumber;
		private string     code;
		private string     taxOfficeId;

        private string statusDescription;

        private DateTime? createdTime;
		private DateTime? sentTime;
		private DateTime? cutOffDate;

		private Int32? reportYear;
		private Months reportPeriod;

        private int  statusCode;
        private int  statusGate;
        private int  version;

        private bool signed;  // czy ma sygnature?
		private bool sent;    // czy wysłane
		private bool confirmed; // czy ok 

		private bool? valid;
        
		X509Certificate2 certificate;

        FormSubmittingPurpose submittingPurpose;

        ITaxPayer taxRemitter;
        ITaxPayer taxPayer;
        private TimeSpan? responseTime;

        #endregion

        public string ControlString
        {
            // Reference-typed members read m_record with ?. and yield null when it is null;
            // value-typed ones such as Control below read it directly and need a non-null record.
            get => m_record?.ControlString;
            set => throw new NotImplementedException();
        }

        public ControlType Control
        {
            get => m_record.Control;
            set => throw new NotImplementedException();
        }

        public DateTime CreatedDate
        {
            get => m_record.CreatedDate;
            set => throw new NotImplementedException();
        }

        public string Email
        {
            get => m_record?.Email;
            set => throw new NotImplementedException();
        }

        public string FilePath
        {
            get => m_record?.FilePath;
            set => throw new NotImplementedException();
        }

        public string FileName
        {
            get => m_record?.FileName;
            set => throw new NotImplementedException();
        }

        public string Description
        {
            get => m_record?.Description;
            set => throw new NotImplementedException();
        }

        public string Details
        {
            get => m_record?.Details;
            set => throw new NotImplementedException();
        }

        public short? Sequence
        {
            get => m_record?.Sequence;
            set => throw new NotImplementedException();
        }

        public DateTime? SentDate
        {
            get => m_record?.SentDate;
            set => throw new NotImplementedException();
        }

        public string TaxPayerNip
        {
            get => m_record?.TaxPayerNip;
            set => throw new NotImplementedException();
        }

        public string TaxPayerName
        {
            get => m_record?.TaxPayerName;
            set => throw new NotImplementedException();
        }

        string IJpkReportRecord.Repository
        {
            get => m_record?.Repository;
            set => throw new NotImplementedException();
        }

        public string SubmittingPurposeString
        {
            get => m_record?.SubmittingPurposeString;
            set => throw new NotImplementedException();
        }

        /// <summary>
        /// Through the interface this is the record's JpkSubmittingPurpose, while the public
        /// SubmittingPurpose returns the private field cast to int.
        /// </summary>
        JpkSubmittingPurpose IJpkReportRecord.SubmittingPurpose
        {
            get => m_record.SubmittingPurpose;
            set => throw new NotImplementedException();
        }

        public DateTime ToDate
        {
            get => m_record.ToDate;
            set => throw new NotImplementedException();
        }

        public DateTime FromDate
        {
            get => m_record.FromDate;
            set => throw new NotImplementedException();
        }

        string IJpkReportRecord.Module
        {
            get => m_record?.Module;
            set => throw new NotImplementedException();
        }

        public string FormCode
        {
            get => m_record?.FormCode;
            set => throw new NotImplementedException();
        }

        public short FormVariant
        {
            get => m_record.FormVariant;
            set => throw new NotImplementedException();
        }

        /// <summary>
        /// Id is reachable only through IJpkReportRecord.
        /// </summary>
        int IJpkReportRecord.Id
        {
            get => m_record.Id;
            set => throw new NotImplementedException();
        }

        public string InternalStateString
        {
            get => m_record.InternalStateString;
            set => throw new NotImplementedException();
        }

        string IJpkReportRecord.ReferenceNumber
        {
            get => m_record?.ReferenceNumber;
            set => throw new NotImplementedException();
        }

        /// <summary>
        /// Through the interface Code is the record's short value; the class's public Code is the
        /// private string field.
        /// </summary>
        short IJpkReportRecord.Code
        {
            get => m_record.Code;
            set => throw new NotImplementedException();
        }

        public DateTime? StartSendingDate
        {
            get => m_record?.StartSendingDate;
            set => throw new NotImplementedException();
        }

        public JpkStatus InternalState
        {
            get => m_record.InternalState;
            set => throw new NotImplementedException();
        }

        public string SystemCode
        {
            get => m_record.SystemCode;
            set => throw new NotImplementedException();
        }

        public bool ContainsDeclaration
        {
            get => m_record.ContainsDeclaration;
            set => throw new NotImplementedException();
        }

        public bool ContainsEvidence
        {
            get => m_record.ContainsEvidence;
            set => throw new NotImplementedException();
        }

        public string MetadataFilename
        {
            get => m_record.MetadataFilename;
            set => throw new NotImplementedException();
        }

        public string SignedMetadataFilename
        {
            get => m_record.SignedMetadataFilename;
            set => throw new NotImplementedException();
        }

        public AuthorizationType Authorization
        {
            get => m_record.Authorization;
            set => throw new NotImplementedException();
        }

        public bool IsNaturalPerson
        {
            // Backed by the record's OsobaFizyczna property.
            get => m_record.OsobaFizyczna;
            set => throw new NotImplementedException();
        }
    }
}

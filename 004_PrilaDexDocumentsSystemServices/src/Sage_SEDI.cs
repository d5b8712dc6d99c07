/*
 * Static helpers for signing and checking electronic documents. XML documents are signed with a
 * certificate, embedded into or read from PDF files through a PDF signing wrapper, and checked
 * either as XML signatures or as detached CMS signatures. PDF verification chains these steps: the
 * PDF signature is checked first, then any embedded XML document has its own signature checked. A
 * contractor certificate is matched by thumbprint against those stored for the document's issuer,
 * and an unknown one is stored only if a handler of the static ContractorCertificateAdding event
 * clears Cancel. Public methods return an IResult that gathers exceptions instead of throwing
 * them, and TemporaryFileScope keeps a stream's copy on disk for the length of a using block.
 */
#region Using Directives

using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.Text;

using Symfonia.Common;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;
using Symfonia.Common.StructTree;
using Symfonia.Common.Subjects;
using Symfonia.Common.Subjects.Contractors;



using PrilaDex.Gears;
using PrilaDex.DataDef;
using PrilaDex.AppLayer;
using PrilaDex.BLMethods.BL;
using PrilaDex.AppLayer.SMParams;
using PrilaDex.Defs;
using PrilaDex.Security;
using PrilaDex.Security.BO;
using PrilaDex.Security.Signatures;
using PrilaDex.SMFSecureTools;
using PrilaDex.PdfSigningDllTools;
using PrilaDex.Tools;
using Symfonia.Common.Licencing.API;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Pkcs;
using PrilaDex.Security.Signatures.Tools;
using System.Security.Cryptography.Xml;
using Symfonia.Common.Licencing;
using PrilaDex.OnlineLicencing.Services.Features;
using System.Security.Cryptography;
using PrilaDex.AppLayer.Services.BackgroundImages;
using PrilaDex.Documents;

#endregion

namespace PrilaDex.DocumentsSystem.Services {
/// <summary>
/// Klasa udostępnia usługi związane z SEDI
/// </summary>
    public static class SageElectronicDocumentInterchange
    	{
		/// <summary>
		/// Handler for ElectronicSignature.DocumentToShow, attached only while CreateXmlSignature
		/// runs. It reports the document as already seen without showing it, so signing proceeds
		/// with no user step.
		/// </summary>
		private static void _MarkXmlDocumentAsSeen(object sender,
													XmlDocument declaration,
													out bool iHaveSeen)
			{			
			iHaveSeen = true;
			}



		/// <summary>
		/// Checks a stored signature record against one date: it must be active and the date must
		/// fall within Validfrom..Validto. Failures are added to the result and never thrown. A
		/// null sign becomes an exception that the catch below records.
		/// </summary>
		private static IResult _VerifySignature(ISign sign, DateTime requiredValidityDate)
			{
			CResult result =
				new CResult("VerifySignature");

			try
				{
				if (sign != null)
					{
					// Only the date parts are compared, so the whole last day counts. A
					// certificate whose Validto is day E still passes for a document issued late
					// on day E.
					bool valid = sign.Active
						&& sign.Validfrom.Date <= requiredValidityDate.Date
						&& requiredValidityDate.Date <= sign.Validto.Date;
					if (!valid)
						{
						result.AddInfo("Weryfikacja certyfikatu nie powiodła się.");
						if (!sign.Active)
							result.Add(new SignValidException(
											String.Format("Certyfikat [{0}] jest nieaktywny.", sign.Name)));
						// These checks only choose which messages to add. The pass or fail
						// decision was already made above on the date parts alone.
						if (sign.Validfrom > requiredValidityDate
								|| sign.Validto < requiredValidityDate)
							result.Add(new SignValidException(
											String.Format("Certyfikat [{0}] nie obowiązuje dla daty {1}.",
															sign.Name,
															requiredValidityDate.ToShortDateString())));
						}
					}
				else
					throw new Exception("Podpis nie został podany");
				}
			catch (Exception exc)
				{
				result.Add(exc);
				}
			
			return result;
			}



        /// <summary>
        /// Tworzy podpis na dokumencie XML
        /// </summary>
        /// <param name="certificate">certyfikat używany do utworzenia podpisu</param>
        /// <param name="documentToSign">xml do podpisania</param>
		/// <param name="signatureData">tu  będ zapisany podpis</param>
        public static IResult CreateXmlSignature(System.Security.Cryptography.X509Certificates.X509Certificate certificate,
												System.Xml.XmlDocument documentToSign, 
												out System.Xml.XmlDocument signatureData)
			{
			CResult result = new CResult("SageElectronicDocumentInterchange.CreateXmlSignature");
			signatureData = null;
			try
				{
					try
						{
						X509Certificate2 certificate2 = null;
						if (certificate is X509Certificate2)
							{
							certificate2 = certificate as X509Certificate2;
							}
						else
							{
							certificate2 = new X509Certificate2(certificate);
							}

						// The handler must be attached before SignDocument runs so the signer
						// treats the document as shown. The finally block detaches it on every
						// path, including early returns and exceptions. Detaching a handler that
						// was never attached, for example when the certificate conversion throws,
						// does nothing.
						ElectronicSignature.DocumentToShow += new ShowSigningDocument(_MarkXmlDocumentAsSeen);
						SCertiticate cert = new SCertiticate(certificate2);
						byte[] data;
						// On error the result is returned at once and signatureData stays null.
						if (result.Check(DocumentCertificateSigner.SignDocument(documentToSign, cert, out data)).Error)
							return result;
						// The signer returns the signature as raw bytes, and those bytes are
						// parsed as XML. A null buffer without an error leaves signatureData null.
						if (data != null)
						{
							signatureData = new XmlDocument();
							using (MemoryStream memory = new MemoryStream(data))
							{
								signatureData.Load(memory);
							}
						}
					}
					catch (Exception exc)
						{
						result.Add(exc);
						}

				}
				finally
				{
                    ElectronicSignature.DocumentToShow -= new ShowSigningDocument(_MarkXmlDocumentAsSeen);
				}
			return result;
			}

        /// <summary>
        /// Wstawia plik XML w podanym pliku PDF
        /// </summary>
        /// <param name="documentToEmbed">dokument XML</param>
        /// <param name="fileName">plik PDF</param>
        /// <param name="dataSectionName">Nazwa sekcji w pliku</param>
        public static IResult EmbedXmlInPdfFile(XmlDocument documentToEmbed,String fileName, string dataSectionName)
			{
            CResult result =new CResult("SageElectronicDocumentInterchange.EmbedXmlInPdfFile");
            try
                {
                    // A new wrapper is created on each call and no state is kept between calls.
                    // The same pattern is used in the other PDF methods below.
                    PdfToolSigningDll pdfDll = new PdfToolSigningDll();
                    if (result.Check(pdfDll.EmbedXmlInPdfFile(documentToEmbed, fileName, dataSectionName)).Error)
                        return result;
                }
                catch (Exception exc)
                {
                    result.Add(exc);
                }
            return result;
			}

        /// <summary>
        /// Wstawia plik XML w podanym pliku PDF
        /// </summary>
        /// <param name="xmlToEmbed">dokument XML</param>
        /// <param name="pdfStream">plik PDF</param>
        /// <param name="dataSectionName">Nazwa sekcji w pliku</param>
        public static IResult EmbedXmlInPdfFile(Stream xmlToEmbed, Stream pdfStream, string dataSectionName, out Stream pdfWithXml)
            {
            CResult result = new CResult("SageElectronicDocumentInterchange.EmbedXmlInPdfFile");
            pdfWithXml = null;
            try
                {
                    PdfToolSigningDll pdfDll = new PdfToolSigningDll();
                    // The output stream comes from the wrapper and goes to the caller. It stays
                    // null if the call fails or throws.
                    if (result.Check(pdfDll.EmbedXmlInPdfFile(xmlToEmbed, pdfStream, dataSectionName, out pdfWithXml)).Error)
                        return result;
                }
            catch (Exception exc)
                {
                    result.Add(exc);
                }
            return result;
            }


        /// <summary>
        /// Podpisuje plik PDF
        /// </summary>
        /// <param name="certificate">certyfikat do podpisu</param>
        /// <param name="fileName">plik do podpisu</param>
        public static IResult SignPdfFile(X509Certificate2 certificate, string fileName)
			{
			CResult result = new CResult("SageElectronicDocumentInterchange.SignPdfFile");
            try
                {

                    PdfToolSigningDll pdfDll = new PdfToolSigningDll();
                    // The signature is created with a fixed reason text, and the three trailing
                    // arguments are left null.
                    if (result.Check(pdfDll.SignPdfFile(certificate, fileName, "Podpisane w programie Lorvomex",null,null,null)).Error)
                        return result;


                }
                catch (Exception exc)
                {
                    result.Add(exc);
                }
                return result;
			}



        /// <summary>
        /// Metoda pobiera podpisany dokument xml z podanego pliku PDF
        /// </summary>
        /// <param name="fileName">Nazwa pliku PDF</param>
        /// <param name="dataSectionName">sekcja w pliku PDF</param>
        /// <param name="documentFromPdf">podpisany dokument xml w postaci XmlDocument</param>
        public static IResult GetXmlDocumentFromPdf(string fileName, string dataSectionName, out XmlDocument documentFromPdf)
            {
            // Wraps the single section name in a one-element list so that both overloads share the
            // same lookup.
            return GetXmlDocumentFromPdf(fileName, new SingleElementList<string>(dataSectionName), out documentFromPdf);
            }

        /// <summary>
        /// Metoda pobiera podpisany dokument xml z podanego pliku PDF
        /// </summary>
        /// <param name="fileName">Nazwa pliku PDF</param>
        /// <param name="dataSectionNames">lista sekcji w którch mogą być podpisane dokumenty XML</param>
        /// <param name="documentFromPdf">podpisany dokument xml w postaci XmlDocument</param>
        public static IResult GetXmlDocumentFromPdf(string fileName, IList<string> dataSectionNames, out XmlDocument documentFromPdf)
            {
            CResult result = new CResult("SageElectronicDocumentInterchange.GetXmlDocumentFromPdf");
            documentFromPdf = null;
            try
                {
                    PdfToolSigningDll pdfDll = new PdfToolSigningDll();
                    // documentFromPdf can stay null without an error when no listed section holds
                    // an XML document. VerifyPdfFile relies on this to tell a plain signed PDF
                    // from one that carries XML.
                    if(result.Check(pdfDll.GetXmlDocumentFromPdf(fileName, dataSectionNames,out documentFromPdf)).Error)
                        return result;
                    
                }
            catch (Exception exc)
                {
                    result.Add(exc);
                }
            return result;
            }



		/// <summary>
		/// Z podanego podpisanego dokumentu generuje nowy dokument z tą różnicą ze ma delete z dsigningu
		/// </summary>
		/// <param name="signedDocument">dokument oryginalny XML z dsigningiem</param>
		/// <param name="unsignedDocument">wynikowy dokument</param>
		public static IResult GetUnsignedXmlFromSignedDocument(XmlDocument signedDocument, out XmlDocument unsignedDocument)
			{
			CResult result =
				new CResult("SageElectronicDocumentInterchange.GetUnsignedXmlFromSignedDocument");
			unsignedDocument = null;
			try
				{
					// Only an enveloping signature is handled: the root element must be a
					// Signature, matched case-insensitively on the prefixed or the local name. For
					// any other root, unsignedDocument stays null and the result carries no error.
					if (signedDocument.DocumentElement.Name.ToLower() == "signature"
						|| signedDocument.DocumentElement.LocalName.ToLower() == "signature")
					{
						foreach (System.Xml.XmlNode node in signedDocument.DocumentElement.ChildNodes)
						{
							if (node.Name.ToLower() == "object" || node.LocalName.ToLower() == "object")
							{
								// The signed payload is taken from the first Object child whose Id
								// equals "dokument", ignoring case. Its inner XML is parsed into a
								// separate document, and the loop stops at the first match.
								if (node.Attributes["Id"] != null && node.Attributes["Id"].Value.ToLower() == "dokument")
								{
									String xml = node.InnerXml;
									XmlDocument document = new XmlDocument();
									document.LoadXml(xml);
									
									// The XML declaration is lost when the payload is cut out of
									// its Object element, so a version 1.0 UTF-8 declaration is
									// added back in front of the root.
									System.Xml.XmlDeclaration declaration =
										document.CreateXmlDeclaration("1.0", Encoding.UTF8.WebName, null);
									document.InsertBefore(declaration, document.DocumentElement);

									unsignedDocument = document;
									break;
								}
							}
						}
					}				
				}
			catch (Exception exc)
				{
				result.Add(exc);
				}

			return result;
			}
	

	/// <summary>
	/// Zwraca certyfikat załączony do podpisanego dokumentu XML
	/// </summary>
	/// <param name="sourceXmlDocument">Podpisany dokument XML</param>
	/// <param name="certificate">Załączony do podpisanego dokumentu certyfikat</param>
	/// <param name="valid">Informacja czy przesłany dokument jest prawidłowy</param>
	public static IResult GetSignatureFromXmlDocument(XmlDocument sourceXmlDocument,
														out System.Security.Cryptography.X509Certificates.X509Certificate certificate,
														out bool valid)
		{
		CResult result =
			new CResult("SageElectronicDocumentInterchange.GetSignatureFromXmlDocument");
		certificate = null;
		valid = false;
		try
			{
				// This changes the caller's document. The flag stays set after the method returns.
				sourceXmlDocument.PreserveWhitespace = true;
				SignedXml signedXml = new SignedXml(sourceXmlDocument);
				
				// wyszukiwanie z uwzględnieniem przestrzeni nazw
				XmlNodeList tmpList =
					sourceXmlDocument.GetElementsByTagName("Signature");
				// GetElementsByTagName matches the qualified name, so "Signature" finds only
				// unprefixed elements and the second search covers the "ds" prefix. Only the first
				// match is verified.
				if (tmpList.Count == 0)
					tmpList =
						sourceXmlDocument.GetElementsByTagName("ds:Signature");
				if (tmpList.Count == 0)
					{
					result.AddInfo("Weryfikacja podpisu nie powiodła się.");
					result.Add(new SignValidException("Dokument nie jest podpisany."));
					return result;
					}

				signedXml.LoadXml((XmlElement) tmpList[0]);

				X509Certificate2 firstKeyInfoCertificate = null;
				// The loop tries every X509 certificate in KeyInfo and stops at the first one that
				// verifies the signature. Example: KeyInfo holding an intermediate certificate and
				// then the signer's certificate. The first fails, the second passes, so
				// certificate is the signer's and valid is true.
				foreach (KeyInfoClause clause in signedXml.KeyInfo)
					{
					KeyInfoX509Data x509Data = clause as KeyInfoX509Data;
					if (x509Data == null || x509Data.Certificates == null)
						continue;
					foreach (System.Security.Cryptography.X509Certificates.X509Certificate keyInfoCertificate in x509Data.Certificates)
						{
						X509Certificate2 candidate = keyInfoCertificate as X509Certificate2
							?? new X509Certificate2(keyInfoCertificate);
						if (firstKeyInfoCertificate == null)
							firstKeyInfoCertificate = candidate;
						// The true argument asks only for a check of the signature value with this
						// key. The certificate chain and its expiry are not validated here.
						if (signedXml.CheckSignature(candidate, true))
							{
							certificate = candidate;
							valid = true;
							break;
							}
						}
					if (valid)
						break;
					}

				// If no certificate verifies, the first one found is still returned with valid
				// left false, and no error is added. Callers must check valid; VerifyXmlDocument
				// does this.
				if (certificate == null)
					certificate = firstKeyInfoCertificate;
				if (certificate == null)
					{
					result.AddInfo("Weryfikacja podpisu nie powiodła się.");
					result.Add(new SignValidException("Podpis nie zawiera certyfikatu."));
					return result;
					}
			}
		catch (Exception exc)
			{
			result.Add(exc);
			}
		return result;
		}

		/// <summary>
		/// Reads a signature file that is either signed XML or a detached CMS signature over
		/// dataFileName. The XML form is tried first. dataFileName is read only when the signature
		/// file is not XML.
		/// </summary>
		public static IResult GetSignatureFromDocument(string signatureFileName, string dataFileName, out X509Certificate certificate, out bool valid)
			{
			CResult result = new CResult("SageElectronicDocumentInterchange.GetSignatureFromDocument");
			certificate = null;
			valid = false;
			try
				{
					try
					{
						/* Sprawdzanie czy plik xml */
						if (!File.Exists(signatureFileName))
							throw new FileNotFoundException(String.Format("Nie znaleziono pliku '{0}'", signatureFileName));
						XmlDocument declaration = new XmlDocument();
						// With the resolver off, loading does not fetch external entities or DTDs
						// that the file refers to.
						declaration.XmlResolver = null;
						declaration.Load(signatureFileName);
						// An XML signature that fails to verify is not an error here. valid comes
						// back false and the result may still succeed.
						if (result.Check(GetSignatureFromXmlDocument(declaration, out certificate, out valid)).Error)
							return result;

					}
					catch (XmlException)
					{
						// An XmlException is the signal that the signature file is binary, so it
						// is decoded as a detached CMS message. The FileNotFoundException thrown
						// here is caught by the outer catch and added to the result.
						if (!File.Exists(dataFileName))
							throw new FileNotFoundException(String.Format("Nie znaleziono pliku '{0}'", dataFileName));
						// The true argument marks the signature as detached, so the data file's
						// bytes supply the content that was signed. Decode fails with an exception
						// if the file is not a CMS message.
						SignedCms signedMsg = new SignedCms(new ContentInfo(File.ReadAllBytes(dataFileName)), true);
						signedMsg.Decode(File.ReadAllBytes(signatureFileName));

						// Only the first signer is looked at. With no signers, certificate stays
						// null and valid stays false without an error.
						if (signedMsg.SignerInfos.Count > 0)
							certificate = signedMsg.SignerInfos[0].Certificate;
						if (certificate != null)
						{
							try
							{
								// Checks the signature only, not the chain. A failed check is
								// turned into valid = false and is not treated as an error.
								signedMsg.CheckSignature(true);
								valid = true;
							}
							catch (CryptographicException)
							{
								valid = false;
							}
						}
					}


				}
				catch (Exception exc)
				{
					result.Add(exc);
				}
				return result;
			}




        /// <summary>
        /// Wersyfikuje podpis oraz załączony dokument w podanym pliku PDF.
        /// </summary>
        /// <param name="fileName">Nazwa pliku PDF</param>
		/// <param name="certificateToVerifyWith">certyfikat użyty do weryfikacji</param>
        /// <param name="dataSectionNames">Lista sekcji w których mogą być dane</param>
        /// <param name="verifiedCertificate">Zweryfikowany certyfikat załączony do podpisanego dokumentu</param>
        public static IResult VerifyPdfFile(string fileName,
                                            X509Certificate certificateToVerifyWith,
                                            IList<string> dataSectionNames,
                                            out X509Certificate verifiedCertificate)
			{
			CResult result =
				new CResult("SageElectronicDocumentInterchange.VerifyPdfFile");
			verifiedCertificate = null;
			try
				{
					PdfToolSigningDll pdfDll = new PdfToolSigningDll();
					// Filled by the PDF signature check and returned as the result only when the
					// PDF carries no XML document.
					X509Certificate2 pdfCert = null;					
					
					// żeby nie było oszustwa to sprawdzamy podpis pliku PDF
					if (result.Check(pdfDll.VerifyPdfFileSignatures(fileName, out pdfCert)).Error)
						return result;

					// sprawdzamy czy w pliku jest jakiś załączony dokument xml
					XmlDocument xmlDoc = null;
					// The PDF signature is checked before the XML is extracted, so a PDF whose own
					// signature fails is rejected even if the embedded XML would verify.
					if (result.Check(GetXmlDocumentFromPdf(fileName, dataSectionNames,out xmlDoc)).Error)
						return result;

					// jeżeli nie ma załączonego dokumentu xml to bierzemy certyfikat podpisu pliku pdf
					if (xmlDoc == null)
						{
						verifiedCertificate = pdfCert;
						}
					else // jeżeli jest załączony dokument xml to sprawdzam czy jest podpisany
						{
						// When XML is present, the certificate returned comes from the XML
						// signature rather than from the PDF signature.
						if (result.Check(VerifyXmlDocument(xmlDoc, certificateToVerifyWith,out verifiedCertificate)).Error)
							return result;
						}
				}
			catch (Exception exc)
				{
				result.Add(exc);
				}
			return result;
			}

        /// <summary>
        /// Weryfikuje podpis na dokumencie XML
        /// </summary>
        /// <param name="documentToVerify">Dokument XML do weryfikacji</param>
		/// <param name="certificateToVerifyWith">certyfikat użyty do weryfikacji</param>
        /// <param name="verifiedCertificate">Certyfikat z podpisanego dokumentu</param>
        public static IResult VerifyXmlDocument(XmlDocument documentToVerify,
                                                X509Certificate certificateToVerifyWith,
                                                out X509Certificate verifiedCertificate)
			{
			
			CResult result =
				new CResult("SageElectronicDocumentInterchange.VerifyXmlDocument");
			verifiedCertificate = null;
			try
				{
				bool valid = false;
				// GetSignatureFromXmlDocument may return a fallback certificate with valid false.
				// In that case verifiedCertificate is still set while the result records the
				// exception below.
				if (result.Check(GetSignatureFromXmlDocument(documentToVerify,
																out verifiedCertificate,
																out valid)).Error)
					return result;
				if (!valid)
					throw new Exception("Niepoprawny certyfikat");
				}
			catch (Exception exc)
				{
				result.Add(exc);
				}
			return result;
			}

		/// <summary>
		/// Weryfikuje certyfikat z dokumentem
		/// </summary>
		public static IResult VerifyContractorCertificateByDocumentData(X509Certificate certificate, IDocument document, out bool valid)
			{
			CResult result = new CResult("SageElectronicDocumentInterchange.VerifyContractorCertificateByDocumentData");
			valid = false;
			try
				{
				// The document must be a foreign document whose issuer is a contractor with a
				// loaded subject. Any other shape is recorded as an error and valid stays false.
				IForeignDocument foreignDocument = document as IForeignDocument;
				if (foreignDocument == null)
					{
					throw new InvalidOperationException("Nieprawidłowy typ dokumentu");
					}

				IDocumentSubject issuer = foreignDocument.Issuer;
				DocumentSubjectContractor contractor = issuer as DocumentSubjectContractor;
				if (contractor == null)
					{
					throw new InvalidOperationException("Brak kontrahenta");
					}

				IContractor subject = contractor.Subject;
				if (subject == null)
					{
					throw new InvalidOperationException("Brak kontrahenta");
					}


				// pobranie certyfikatóW Kontrahenta z bazy
				List<ISign> signBaseList;
				// pobieramy certyfikaty kontrahenta z filtrowaniem na kontrahenta
				List<IListedDetailedElementFeatureGroupValue> valueCol = new List<IListedDetailedElementFeatureGroupValue>();
				// Stored foreign signatures are filtered by the contractor's GUID, so only
				// certificates already stored for this issuer are compared.
				valueCol.Add(new BaseListedDetailedElementFeatureFilterGroup(true,
					new ForeignSignatureContractorFilter(subject.Id.GuidId)));
				result.CheckAndVerify(FSigns.GetForeignSignatures(out signBaseList, valueCol));

				X509Certificate2 cert509 = new X509Certificate2(certificate);
				ISign cert = null;
				foreach (ISign sign in signBaseList)
					{
					X509Certificate2 cert5092 = new X509Certificate2(sign.Certificate);
					// Matching uses thumbprints, so the same certificate counts as a match however
					// it was loaded. The first match wins.
					if (cert5092.Thumbprint == cert509.Thumbprint)
						{
						cert = sign;
						break;
						}
					}

				if (cert != null)
					{
					// weryfikacj okresu ważności certyfikatu
					if (result.Check(_VerifySignature(cert, document.IssueDate.GetValueOrDefault())).Error)
						return result;
					// valid is set only after the stored record passes the active and date checks
					// for the document's issue date. A missing issue date becomes DateTime's
					// default value.
					valid = true;
					}
				else
					{
					// Cancel starts as true, so an unknown certificate is rejected unless some
					// handler sets Cancel to false. With no subscribers, the certificate is always
					// rejected.
					CancelAddCertEventArgs args = new CancelAddCertEventArgs(true, subject.Shortcut, document.Number);
					if (ContractorCertificateAdding != null)
						{
						// The certificate is passed as the sender, so handlers can inspect it
						// alongside the contractor shortcut and document number in args.
						ContractorCertificateAdding.Invoke(certificate, args);
						}

					if (args.Cancel)
						{
						result.AddInfo("Weryfikacja certyfikatu nie powiodła się.");
						result.Add(
							new SignValidException(
								String.Format("Brak certyfikatu [{0}] w bazie.", cert509.Subject)));
						}
					else
						{
						ISign newBaseSign = null;
						// The new record is stored for this contractor with a description built
						// from the thumbprint. It is then put through the same date check as a
						// certificate that was already stored.
						if (result.CheckAndVerify(FSigns.AddContractorSignatureFromCert(certificate,
									String.Format("Certyfikat - odcisk palca[{0}]", cert509.Thumbprint),
									subject.Id.GuidId,
									false,
									"",
                                        out newBaseSign)).Error)
							return result;


						if (result.Check(
							_VerifySignature(
								newBaseSign,
									document.IssueDate.GetValueOrDefault())).Error)
							return result;
						// valid follows the overall result, so any error added earlier in this
						// method also leaves it false.
						valid = result.Success;
						}
					}

				}
			catch (Exception exc)
				{
				result.Add(exc);
				}
			return result;
			}



		/// <summary>
		/// Event pojawiający się podczas wgrywania nowego kontrahenckiego certuyfikatu do bazy
        /// </summary>
		public static event EventHandler<CancelAddCertEventArgs> ContractorCertificateAdding;

		private static string _logoFilePath = "";

        }

    /// <summary>
    /// Klasa służąca do telmporarnego przechowywania pliku
    /// na dysku. Poprzez tworzenie instancji klasy w bloku
    /// "using" można mieć pewność że plik tymczasowy zostanie
    /// skasowany po wyjściu z bloku "using"
    /// </summary>
    public class TemporaryFileScope : IDisposable
        {
        /// <summary>
        /// Full path of the file on disk. It is set once in the constructor and deleted in Dispose.
        /// </summary>
        private string _fileName;

        public TemporaryFileScope(string fileExtension, Stream fileContent)
            {
            // A GUID and the given extension are appended to a temporary file name, so each
            // instance writes to its own path ending with the requested extension.
            _fileName = System.IO.Path.GetTempFileName() + Guid.NewGuid().ToString() + "." + fileExtension;
            using ( FileStream fileStream = new FileStream(_fileName, FileMode.Create))
                {
                // The source is rewound first, so the whole stream is copied whatever its current
                // position. This requires a seekable stream.
                fileContent.Seek(0, SeekOrigin.Begin);
                StreamUtilities.CopyStream(fileContent, fileStream);
                fileStream.Flush();
                fileStream.Close();
                }

            }

        /// <summary>
        /// Nazwa pliku wraz ze sciezką
        /// </summary>
        public string FileNameWithPath
            {
            get
                {
                return _fileName;
                }
            }

        /// <summary>
        /// Zwraca stream zawierający zawartość przetrzymywanego pliku
        /// </summary>
        public Stream FileContent
            {
            get
                {
                // Each read copies the whole file into a new MemoryStream rewound to the start.
                // The caller owns that stream, and later changes to the file do not affect it.
                MemoryStream retVal = new MemoryStream();
                using ( FileStream fileStream = new FileStream(_fileName, FileMode.Open))
                    {
                    StreamUtilities.CopyStream(fileStream, retVal);
                    retVal.Seek(0, SeekOrigin.Begin);
                    }
                return retVal;
                }
            }

        #region IDisposable Members

        /// <summary>
        /// Deletes the file and ignores any failure, so leaving the using block never throws from
        /// here. Calling it again does nothing once the file is gone.
        /// </summary>
        public void Dispose()
            {
            try
                {
                if ( File.Exists(_fileName) )
                    File.Delete(_fileName);
                }
            catch(Exception)
                {
                }
            }

        #endregion
        }

	/// <summary>
	/// Parametr do zdarzenia "ContractorCertificateAdding", daje możliwość wpływania
	/// na dodawanie kontrahenckiego certyfikatu 
	/// </summary>
	public class CancelAddCertEventArgs : System.ComponentModel.CancelEventArgs
		{
		private string _contractorShortcut;
		private string _docNumber;

		public string ContractorShortcut
			{
			get { return _contractorShortcut; }
			}
		public string DocNumber
			{
			get { return _docNumber; }
			}

		/// <summary>
		/// Carries the contractor shortcut and document number to event handlers. cancel sets the
		/// initial Cancel value, which VerifyContractorCertificateByDocumentData sets to true.
		/// </summary>
		public CancelAddCertEventArgs(bool cancel, string contractorShortcut, string docNumber) : base(cancel)
			{
			_contractorShortcut = contractorShortcut;
			_docNumber = docNumber;
			}

		}
}

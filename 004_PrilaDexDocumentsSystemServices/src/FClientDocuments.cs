using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using System.Xml.Linq;
using PrilaDex.Documents;
using static PrilaDex.Documents.DataSetDocuments;
using static PrilaDex.DocumentsSystem.Services.DataSet.ClientDataSet;
using PrilaDex.Puchatek.BusinessObject.CustomData;
using PrilaDex.Puchatek.BusinessObject.XData;
using PrilaDex.Puchatek.Definition.CustomData.Values;
using PrilaDex.Puchatek.ServiceLayer.Manager.DataReaders;
using PrilaDex.Security;
using PrilaDex.Security.Signatures;
using PrilaDex.Tools;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.Services
{
	/// <summary>Klasa udostępniające metody agregujące operacje na danych z aplikacji klienckiej.</summary>
	public class FClientDocuments
	{
		#region vars

		//Nazwy dataset'ów

		///<summary>Nazwa głównego dataset'a w komunikacie XML</summary>
		internal static String DS_FormatXML = "FormatXML";
		///<summary>Nazwa głównego dataset'a w komunikacie XML</summary>
		internal static String DS_DokumentHandlowy = "DokumentHandlowy";
		///<summary>Nazwa głównego dataset'a w komunikacie XML</summary>
		internal static String DS_DataWplywu = "DataWplywu";

		#endregion

		#region methods
		#region import

		/// <summary>
		/// Oznacza dokumenty jako zaimportowane do aplikacji klienckiej (skojarzonych w kontekście aplikacji)
		/// </summary>
		/// <param name="idList">Lista identyfikatorów dokumentów</param>
		/// <returns>Rezultat operacji</returns>
		public static IResult MarkDocumentsAsImported(List<IIdentifier> idList)
		{
			CResult r = new CResult("FClientDocuments.MarkDocumentsAsReceived");

			try
			{
				// All mark rows are saved in one command, and the scope commits only if that save
				// succeeds; otherwise no mark is kept.
				using (TransScope transScope = new TransScope())
				{
					String importingCModuleFamily = ImportingClientFamily;
					ReceivedDocumentsDataTable rdt = new ReceivedDocumentsDataTable();

					List<int> idListConverted = _CompleteDocumentIntId(idList);

					// One new row with its own Guid and the current time is added for each id, and
					// nothing is checked against marks that already exist.
					foreach (int id in idListConverted)
					{
						ReceivedDocumentsRow rdr = rdt.NewReceivedDocumentsRow();
						rdr.Date = DateTime.Now;
						rdr.DocumentId = id;
						rdr.Guid = Guid.NewGuid();
						// Marks are stored under the module family, not the exact client id, so
						// related modules see the same documents as imported.
						rdr.ModuleName = FClientDocuments.GetModuleFamily(importingCModuleFamily);
						rdt.AddReceivedDocumentsRow(rdr);
					}
					r.AddAndVerify(DALFExec.ExecuteCmd(DALMaker.MakeRequest("SCTReservedCommandSave", rdt)));

					if (r.Success)
						transScope.Complete();
				}
			}
			catch (Exception exc)
			{
				r.Add(exc);
			}

			return r;
		}

		/// <summary>
		/// Wymazuje oznaczenie importu dla zadanych dokumentów w kontekście aplikacji klienckiej
		/// </summary>
		/// <param name="idList">Lista identyfikatorów dokumentów</param>
		/// <returns>Rezultat operacji</returns>
		public static IResult UnMarkDocumentsAsImported(List<IIdentifier> idList)
		{
			CResult r = new CResult("FClientDocuments.UnMarkDocumentsAsImported");
			try
			{
				String importingCModuleFamily = ImportingClientFamily;
				ReceivedDocumentsDataTable rdt = new ReceivedDocumentsDataTable();
				String clientId = FEnvironment.Commons.ClientId;
				// In the Ksiegi product line the history entries name the client application
				// rather than the client id.
				if(ApplicationLineResourcesManager.Line == EConfigurationProductLine.Ksiegi) // jeżeli jesteśmy w N to również dla KS
				{
					clientId = ApplicationLineResourcesManager.ClientApplicationName;
				}
				List<int> idListConverted = _CompleteDocumentIntId(idList);

				r.CheckAndVerify(DALFExec.ExecuteCmd(DALMaker.MakeReadRequest(rdt,
					new CCondition(rdt.DocumentIdColumn, SSOperationType.SSOperationTypeEqualAnyOf, idListConverted),
					new CCondition(rdt.ModuleNameColumn, SSOperationType.SSOperationTypeEquals, GetModuleFamily(importingCModuleFamily)))));

				if (rdt.Rows != null && rdt.Rows.Count > 0)
				{
					// For each mark, the attempted removal and then the successful removal are
					// written to the document history. The first logging error returns at once,
					// before any save, so no deletions are stored.
					foreach (ReceivedDocumentsRow rdr in rdt)
					{
						//log
						CIdentifier _docId = new CIdentifier();
						_docId.IntId = rdr.DocumentId;

						if (r.Check(FDocumentsHistory.LogOnDocumentOperation(_docId, String.Format("Próba usunięcia dokumentu z aplikacji klienckiej: {0}", clientId), DocumentsHierarchy.OperationTypes.EffortToDeleteDocument.Id)).Error)
						{
							return r;
						}

						rdr.Delete();

						if (
							r.Check(FDocumentsHistory.LogOnDocumentOperation(_docId, String.Format("Usunięcie dokumentu z aplikacji klienckiej: {0}", clientId), DocumentsHierarchy.OperationTypes.DoucmentDeleteSuccess.Id))
							.Error)
						{
							return r;
						}
					}
					// The rows marked for deletion are removed from storage by this save. When no
					// marks match, the method succeeds without saving anything.
					r.AddAndVerify(DALFExec.ExecuteCmd(DALMaker.MakeRequest("SCTReservedCommandSave", rdt)));
				}
			}
			catch (Exception exc)
			{
				r.Add(exc);
			}
			return r;
		}

		/// <summary>
		/// Odczytuje listę zaimportowanych do aplikacji klienckiej dokumentów
		/// </summary>
		/// <param name="idList">Lista identyfikatorów zaimportowanych dokumentów</param>
		/// <returns>Rezultat operacji</returns>
		public static IResult GetImportedDocuments(out List<int> idList)
		{
			CResult r = new CResult("FClientDocuments.GetImportedDocuments");
			idList = new List<Int32>();

			try
			{
				String importingCModuleFamily = ImportingClientFamily;

				ReceivedDocumentsDataTable rdt = new ReceivedDocumentsDataTable();

				r.CheckAndVerify(DALFExec.ExecuteCmd(DALMaker.MakeReadRequest(rdt,
					new CCondition(rdt.ModuleNameColumn, SSOperationType.SSOperationTypeEquals, GetModuleFamily(importingCModuleFamily)))));

				if (rdt.Rows != null && rdt.Rows.Count > 0)
				{
					foreach (ReceivedDocumentsRow row in rdt)
					{
						idList.Add(row.DocumentId);
					}
				}
			}
			catch (Exception exc)
			{
				r.Add(exc);
			}

			return r;
		}

		/// <summary>
		/// Sprawdza czy dokument jest zaimportowany w kontekście bieżącego modułu aplikacji klienckiej, na podstawie identyfikatora dokumentu
		/// </summary>
		/// <param name="docId">Identyfikator dokumentu</param>
		/// <param name="isImported">Wynik - jeżeli true, to dokument jest zaimportowany do bieżącego modułu</param>
		/// <returns>Rezultat operacji</returns>
		public static IResult IsDocumentImported(int docId, out bool isImported)
		{
			CResult r = new CResult("FClientDocuments.IsDocumentImported");
			isImported = false;

			try
			{
				String importingCModuleFamily = ImportingClientFamily;

				ReceivedDocumentsDataTable rdt = new ReceivedDocumentsDataTable();

				r.CheckAndVerify(DALFExec.ExecuteCmd(DALMaker.MakeReadRequest(rdt,
					new CCondition(rdt.ModuleNameColumn, SSOperationType.SSOperationTypeEquals, GetModuleFamily(importingCModuleFamily)),
					new CCondition(rdt.DocumentIdColumn, SSOperationType.SSOperationTypeEquals, docId))));

				if (rdt.Rows != null && rdt.Rows.Count > 0)
				{
					isImported = true;
				}
			}
			catch (Exception exc)
			{
				r.Add(exc);
			}

			return r;
		}

		/// <summary>
		/// Sprawdza czy dokument jest zaimportowany w kontekście bieżącego modułu aplikacji klienckiej, na podstawie identyfikatora dokumentu
		/// </summary>
		/// <param name="documentId">Identyfikator dokumentu</param>
		/// <param name="isImported">Wynik - jeżeli true, to dokument jest zaimportowany do bieżącego modułu</param>
		/// <returns>Rezultat operacji</returns>
		public static IResult IsDocumentImported(IIdentifier documentId, out bool isImported)
		{
			isImported = false;
			CResult r = new CResult("FClientDocuments.IsDocumentImported");
			try
			{
				var ddt = new DocumentsDataTable();
				var rdt = new ReceivedDocumentsDataTable();

				// Documents are joined to their import marks so the document can be matched by
				// integer id or by Guid, whichever the identifier carries.
				CDALRequest req = new CDALRequest(
					new IResultColumn[]
						{
							new CResultColumn(ddt.IdColumn),
							new CResultColumn(ddt.GuidColumn)
						},
					new IJoinCriteria[] { new CJoinCriteria(ddt.IdColumn, rdt.DocumentIdColumn)}, new ICondition[]
						{
							DALMaker.MakeIdentifierCondition(documentId ,ddt.IdColumn, ddt.GuidColumn),
							new CCondition(rdt.ModuleNameColumn, SSOperationType.SSOperationTypeEquals, GetModuleFamily(ImportingClientFamily) )
						});
				IDALResult dalResult = DALFExec.ExecuteCmd(req);
				CResult.Verify(dalResult);

				//w dalia dla joinów mamy takie dane 'hard coded'
				DataTable lastNotJoinDt = dalResult.ResultDataSet.Tables["LastJoinRead"];

				if (lastNotJoinDt.Rows.Count > 0)
				{
					isImported = true;
				}

			}
			catch(Exception exc)
			{
				r.Add(exc);
			}


			return r;
		}


		/// <summary>
		/// Metoda sprawdza czy dokument jest zaimportowany do jakiejkolwiek aplikacji klienckiej
		/// </summary>
		/// <param name="docId">Id dokumentu</param>
		/// <returns></returns>
		public static bool IsDocumentImportedByAnyone(int docId)
		{
			// This counts marks from every module family, not only the current one.
			return GetDocumentImportedMarksCount(docId) > 0;
		}

		/// <summary>
		/// Finds which of the given module names imported the document first.
		/// </summary>
		public static IResult GetModuleFirstImported(int docId, string[] modules, out string moduleName)
		{
			CResult r = new CResult("FClientDocuments.IsDocumentImportedBefore");
			moduleName = String.Empty;

			try
			{
				var rdt = new ReceivedDocumentsDataTable();

				r.CheckAndVerify(DALFExec.ExecuteCmd(DALMaker.MakeReadRequest(rdt,
					new ICondition[]
						{
							new CCondition(rdt.DocumentIdColumn, SSOperationType.SSOperationTypeEquals, docId),
							new CCondition(rdt.ModuleNameColumn, SSOperationType.SSOperationTypeEqualAnyOf, modules)
						},
					new IOrderedCol[] { new COrderedCol(rdt, rdt.DateColumn, SSOrder.SSOrderAscending) }
					)));

				if (rdt.Rows != null && rdt.Rows.Count > 0)
				{
					moduleName = ((ReceivedDocumentsRow)rdt.Rows[0]).ModuleName;
				}
			}
			catch (Exception exc)
			{
				r.Add(exc);
			}
			return r;
		}

		/// <summary>
		/// Ile razy został zaimportowany dokument
		/// </summary>
		/// <param name="docId">Id dokumnetu</param>
		/// <returns></returns>
		public static int GetDocumentImportedMarksCount(int docId)
		{
			var rdt = new ReceivedDocumentsDataTable();

			// Unlike the other reads, a failed read throws to the caller here instead of being
			// returned as a result.
			CResult.Verify(DALFExec.ExecuteCmd(DALMaker.MakeReadRequest(rdt,
				new CCondition(rdt.DocumentIdColumn, SSOperationType.SSOperationTypeEquals, docId)
				)));

			if (rdt.Rows != null && rdt.Rows.Count > 0)
			{
				return rdt.Rows.Count;
			}
			return 0;
		}

		#endregion

		#region check documents validity

		/// <summary>
		/// Realizuje weryfikację usnieta nowej wersji dokumentu wyznaczenie przez zmiany istotne dla fukcjonalności eFaktura na serwerze eDeklaracji
		/// </summary>
		/// <param name="docOrig">Wersja dokumentu przed zmianami</param>
		/// <param name="docUpdated">Wersja dokumentu po zmianach</param>
		/// <returns>Wynik weryfikacji</returns>
		public static IResult CheckEInvoiceFeatureValueUpdateIsNeeded(IDocument docOrig, IDocument docUpdated, out Boolean updateIsNeeded)
		{
			CResult r = SCTParamsValidator.Validate("FClientDocuments.CheckEInvoiceFeatureUpdateIsNeeded",
				new CParamValidator("docOrig", docOrig), new CParamValidator("docUpdated", docUpdated));

			// The default is true, so every early return below reports that an update is needed;
			// only unchanged subjects and an unchanged issue day reset it to false.
			updateIsNeeded = true;
			try
			{
				List<Guid> subjectsIds = new List<Guid>();

				//tworzymy listę identyfikatorów podmiotów w poprzedniej wersji dokumentu
				foreach (IDocumentSubject sb in docOrig.Subjects)
				{
					subjectsIds.Add(sb.Id.GuidId);
				}

				//sprawdzamy istnianie wszystkich podmiotów nowej wersji dokumentu w poprzedniej wersji
				foreach (IDocumentSubject sb in docUpdated.Subjects)
				{
					// Subjects are compared by Guid as sets; any subject that was added or removed
					// needs an update.
					if (subjectsIds.Contains(sb.Id.GuidId))
					{
						subjectsIds.Remove(sb.Id.GuidId);
					}
					else
					{
						//w nowej wersji pojawił się nowy podmiot
						return r;
					}
				}

				//sprawdzamy czy wszystkie podmioty poprzedniej sa obecne w nowej wersji
				if (subjectsIds.Count > 0)
				{
					return r;
				}

				//sprawdzamy czy zmianiła się data wystawienia
				if (docOrig.IssueDate.HasValue && docUpdated.IssueDate.HasValue )
				{
					// Only the calendar day of the issue date is compared, so a change to the time
					// alone needs no update. If either date is missing, an update is always
					// needed.
					if (docOrig.IssueDate.Value.Year != docUpdated.IssueDate.Value.Year ||
						docOrig.IssueDate.Value.Month != docUpdated.IssueDate.Value.Month ||
						docOrig.IssueDate.Value.Day != docUpdated.IssueDate.Value.Day)
					{
						return r;
					}
				}
				else
				{
					return r;
				}

				updateIsNeeded = false;
			}
			catch(Exception exc)
			{
				r.Add(exc);
			}

			return r;
		}

		/// <summary>
		/// Sprawdza możliwość wysyłania dokumentu na podstawie zgody posiadanej przez kontrahentów będących jego podmiotami
		/// </summary>
		/// <param name="doc">Dokument do wysłania</param>
		/// <param name="agreementState">Stan zgody kontrahenta</param>
		/// <returns>Rezultat weryfikacji</returns>
		public static IResult CheckContractorContractToSend(IDocument doc, out AgreementStates agreementState)
		{
			CResult r = SCTParamsValidator.Validate("FClientDocuments.CheckContractorContract", new CParamValidator("docSubject", doc));
			// Presumed consent is the result when there is no issue date or no subjects. Otherwise
			// the state of the last subject checked is returned, unless a subject with Consent
			// ends the loop first.
			agreementState = AgreementStates.NoAgreementAndPresumedConsent;

			try
			{
				if (!doc.IssueDate.HasValue)
				{
					//brak daty wystawienia - uznajemy domniemaną zgodę
					return r;
				}

				DateTime issueDate = doc.IssueDate.Value;

				foreach (IDocumentSubject sbj in doc.Subjects)
				{
					// Every subject goes through the single-subject check, which throws when a
					// subject is not a recipient contractor; that error is caught there and stops
					// this loop.
					if (r.Check(CheckContractorContractToSend(sbj, issueDate, out agreementState)).Error)
					{
						return r;
					}

					if (agreementState == AgreementStates.Consent)
					{
						break;
					}
				}
			}
			catch (Exception exc)
			{
				r.Add(exc);
			}

			return r;
		}

		/// <summary>
		/// Weryfikuje czy konntrahent ma wyrażonn zgodę na przeysyłanie mu dokumentu
		/// </summary>
		/// <param name="docSubject">Weryfikowany kontrahent</param>
		/// <param name="date">Data, na którą aktualizowana</param>
		/// <param name="agreementState">Status zgody, czy wymaga Consent</param>
		/// <returns>Rezultat wykonania</returns>
		public static IResult CheckContractorContractToSend(IDocumentSubject docSubject, DateTime date, out AgreementStates agreementState)
		{
			CResult r = SCTParamsValidator.Validate("FClientDocuments.CheckContractorContract", new CParamValidator("docSubject", docSubject));
			agreementState = AgreementStates.NoAgreementAndPresumedConsent;

			try
			{
				// Only contractor subjects in the Recipient role are accepted; any other subject
				// is reported as an error through the result.
				if (docSubject.Kind != SubjectKind.Contractor)
				{
					throw new ArgumentException("Podmiot nie jest kontrahentem", "docSubject");
				}

				if (docSubject.Role.Id.GuidId != DocumentsHierarchy.Dictionaries.SubjectRoles.Elements.Recipient.Guid)
				{
					throw new ArgumentException("Podmiot nie jest odbiorcą", "docSubject");
				}

				Guid tmpState;
				if (r.Check(AgreementService.CheckSendPosibilityForContractorAtDate(docSubject.Id.GuidId, date, out tmpState, out agreementState)).Error)
				{
					return r;
				}
			}
			catch (Exception exc)
			{
				r.Add(exc);
			}

			return r;
		}

		#endregion

		#region XML

		/// <summary>
		/// Tworzy na podstawie przekazanej listy dokumentów elementy XML do zmiany nazw i pliki
		/// </summary>
		/// <param name="documentsToParse">Lista dokumentów do zmiany nazwy i scalenia</param>
		/// <param name="attachmentContentTypeIdentifier">Typ załącznika służący do przechowywania plików xml</param>
		/// <param name="data">Gotowy dokumeny XML zawierający wszystke pliki xml z przekazanych dokumentów</param>
		/// <returns>Rezultat wygknania operacji</returns>
		public static IResult PrepareXmlDataForImport(IEnumerable<IDocument> documentsToParse, Guid attachmentContentTypeIdentifier, out XmlDocument data)
		{
			CResult r = new CResult("FClientDocument.PrepareXmlDataForImport");
			data = null;
			try
			{
				// The wrapper is opened as a string and closed only after every attachment's
				// children are appended, so the whole merge is parsed once at the end; with no
				// matching attachments the result is an empty FormatXML root element.
				String xmlDataStr = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\n<" + DS_FormatXML + ">";


				foreach (IDocument d in documentsToParse)
				{
					foreach (IAttachment a in d.Attachments)
					{
						if (a.ContentType.Id.GuidId == attachmentContentTypeIdentifier)
						{
							XmlDocument xDoc = new XmlDocument();
							// Each matching attachment must hold well-formed XML; a parse error is
							// caught below, leaves data null and fails the whole merge.
							xDoc.Load(a.Content);
							foreach (XmlNode x in xDoc.ChildNodes)
							{
								// Only top-level elements named FormatXML, in any letter case,
								// contribute; their child nodes are copied as raw XML, and any
								// other root element in an attachment is ignored.
								if (x.NodeType == XmlNodeType.Element && x.Name.ToLower() == DS_FormatXML.ToLower())
								{
									foreach (XmlNode xx in x.ChildNodes)
									{
										xmlDataStr += xx.OuterXml;
									}
								}
							}
						}
					}
				}

				XmlDocument xDocTmp = new XmlDocument();
				xDocTmp.LoadXml(xmlDataStr + "</" + DS_FormatXML + ">");
				data = xDocTmp;
			}
			catch (Exception exc)
			{
				r.Add(exc);
			}
			return r;
		}

		#endregion

		#region ccore

		/// <summary>
		/// Rejestracja encji dla ccore
		/// </summary>
		/// <returns></returns>
		public static IResult RegisterEntities()
		{
			CResult r = new CResult("FClientDocuments.RegisterEntities");
			try
			{
				foreach (System.Data.DataSet dataSetReg in GetDataSetsForUpgradeByVersion(null))
				{
					if (r.Check(DALFRegistration.RegisterEntitiesDefault(dataSetReg)).Error)
					{
						return r;
					}
				}
			}
			catch (Exception exc)
			{
				r.Add(exc);
			}
			return r;
		}

		/// <summary>
		/// Zwraca datasety do rejestacji
		/// </summary>
		/// <returns></returns>
		public static IList<System.Data.DataSet> GetDataSetsForUpgradeByVersion(SystemVersion upgradeVersion)
		{
			List<System.Data.DataSet> dataSets = new List<System.Data.DataSet>();

			// A null version means full registration; for an upgrade, the client tables are
			// returned only for the listed version, and an empty list for any other.
			if (upgradeVersion == null)
			{
				dataSets.Add(new DataSet.ClientDataSet());
			}
			else
			{
				if (upgradeVersion.Equals(UpgradeVersionManager.SystemVersionForte_2012))
				{
					dataSets.Add(new DataSet.ClientDataSet());
				}
			}

			return dataSets;
		}

		#endregion

		#region Local methods

		/// <summary>
		/// Nazwa modułu, z którego importujemy
		/// </summary>
		public static string ImportingClientFamily
		{
			get { return GetModuleFamily(ImportedStateService.ImportingClientId); }
		}

		/// <summary>
		/// Zwraca rodzinę nazw modułu na podstawie id
		/// </summary>
		/// <param name="clientId">Id modułu</param>
		/// <returns></returns>
		private static string GetModuleFamily(string clientId)
		{
			// Module variants share import marks through a family name, for example "FAL" and
			// "HMP" both map to "HM". Any other id, including an unknown one, is used unchanged as
			// its own family.
			switch (clientId)
			{
				case "EDS":
				case "EDM":
					return "ED";
				case "HMP":
				case "HML":
				case "FAP":
				case "FAL":
					return "HM";
				case "MKP":
				case "MKL":
					return "MK";
				default:
					return clientId;
			}
		}

		/// <summary>
		/// Metoda zwracająca identyfikatory dokumentów na podstawie identyfikatorów z listy (lista IIdentifier, oznacza identyfikatory zgodne z standardową strukturą dokumentów)
		/// </summary>
		/// <param name="idList">Lisat identyfikatorów dokumentów</param>
		/// <returns>Lista identyfikatorów w postaci inta</returns>
		private static List<int> _CompleteDocumentIntId(IList<IIdentifier> idList)
		{
			DocumentsDataTable ddt = new DocumentsDataTable();
			List<Guid> guidIds = new List<Guid>();
			List<int> idListConverted = new List<int>();

			// segregowanie do odpowiednich tablic
			foreach (var id in idList)
			{
				// Identifiers of kind NotDefinedId are taken as integer ids; Guid identifiers are
				// resolved to integer ids through one read of the documents table, and kinds other
				// than these three are dropped.
				if (id.Kind == IdentifierKind.IntegerId || id.Kind == IdentifierKind.NotDefinedId)
				{
					idListConverted.Add(id.IntId);
				}
				else if (id.Kind == IdentifierKind.GuidId)
				{
					guidIds.Add(id.GuidId);
				}
			}

			if (guidIds.Count > 0)
			{
				CResult.Verify(DALFExec.ExecuteCmd(DALMaker.MakeReadRequest(ddt, new CCondition(ddt.GuidColumn, SSOperationType.SSOperationTypeEqualAnyOf, guidIds))));
			}

			// If no Guid ids were given, ddt stays empty and this loop adds nothing. Resolved ids
			// are appended after the integer ones, so the output order does not follow the input
			// order.
			for (int i = 0; i < ddt.Count; i++)
			{
				idListConverted.Add(ddt[i].Id);
			}
			return idListConverted;
		}

		#endregion
		#endregion
	}
}

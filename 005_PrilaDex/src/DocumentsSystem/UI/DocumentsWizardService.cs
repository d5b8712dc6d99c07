/*
 * Static entry points behind the document UI's actions: showing, sending, importing, signing,
 * deleting, accepting, rejecting and verifying purchase-document signatures. Each public method
 * builds a CResult and returns it, and exceptions thrown inside are added to that result rather
 * than passed to the caller. Several actions only forward to the provider plugin stored once by
 * Initialize. The others first check the current user's operation right and ask the user to
 * confirm through Messenger. They then change each document's state, save it and write a history
 * entry inside a TransScope, completing the scope only while the result is still successful.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using PrilaDex;
using System.Windows.Forms;
using Symfonia.Common.Defs;
using PrilaDex.DocumentsSystem;
using PrilaDex.Documents;
using PrilaDex.UI.Forms;
using PrilaDex.Security.Signatures;
using PrilaDex.DocumentsSystem.Services;
using Symfonia.Common.Subjects.Company;
using Symfonia.Common.Licencing;
using PrilaDex.Tools;
using PrilaDex.Security.Definitions;
using PrilaDex.UI;
using PrilaDex.OnlineLicencing.Interfaces;

namespace PrilaDex.DocumentsSystem.UI
{
	public static class DocumentsWizardService
	{
		/// <summary>
		/// Provider plugin shared by every method in this class. It is set only through Initialize.
		/// Methods that check it for null silently skip their provider call when it is missing.
		/// </summary>
		private static IDocumentDataProviderPlugin _documentDataProvider;

		/// <summary>
		/// Only the first non-null plugin is kept; later calls are ignored once the field is set.
		/// Passing null leaves the field empty, so a later call can still set it.
		/// </summary>
		public static void Initialize(IDocumentDataProviderPlugin documentDataProviderPlugin)
		{
			if (_documentDataProvider == null)
				_documentDataProvider = documentDataProviderPlugin;
		}

		/// <summary>
		/// Passes every filter flag to the provider unchanged. The provider's result is folded into
		/// this method's own CResult through Check.
		/// </summary>
		public static IResult ShowDocuments(IListedDetailedElementType elementType,
			List<IListedDetailedElementFeatureGroupValue> filters,
			bool previewFilter,
			bool allowUserFilters, 
			bool allowUserFilterEdit, 
			bool fixedFilter)
		{
			CResult result = new CResult("DocumentWizardService.ShowDocuments");

			try
			{
				result.Check(_documentDataProvider.ProvideShowDocuments(elementType, filters,
					previewFilter, allowUserFilters, allowUserFilterEdit, fixedFilter));
			}
			catch (Exception ex)
			{
				result.Add(ex);
			}

			return result;
		}

		/// <summary>
		/// Delegates sending entirely to the provider. With no provider set, it returns an empty,
		/// successful result.
		/// </summary>
		public static IResult SendDocuments(List<IDocument> docsToSend)
		{
			CResult result = new CResult("DocumentWizardService.SendDocuments");

			try
			{
				if (_documentDataProvider != null)
				    if (result.Add(_documentDataProvider.ProvideSendDocuments(docsToSend)).Error)
						return result;
			}
			catch (Exception ex)
			{
				result.Add(ex);
			}

			return result;
		}

		/// <summary>
		/// Calls FDocumentsSending directly instead of going through the provider, so it works even
		/// when Initialize was never called. The two boolean arguments are passed as fixed values.
		/// </summary>
		public static IResult SendDocumentToContractor(List<IDocument> docsToSend)
		{
			CResult result = new CResult("DocumentWizardService.SendDocumentToContractor");

			try
			{
				if (result.Check(FDocumentsSending.SendDocumentsToContractor(docsToSend, false, true)).Error)
					return result;
			}
			catch (Exception ex)
			{
				result.Add(ex);
			}

			return result;
		}

		/// <summary>
		/// Runs the remove-permission check once per distinct document type (TypeId.GuidId), not
		/// once per document. For example, five documents of two types produce two checks. It
		/// returns false at the first denied type, and the denial stays recorded in the caller's
		/// result.
		/// </summary>
		public static bool CheckDeletePermissions(CResult result, List<IDocument> elements)
		{
			// Type ids already checked. A List is enough here because it only holds distinct
			// types, which are usually few.
			List<Guid> usedTypesIdentyfiers = new List<Guid>();
			foreach (IDocument document in elements)
			{
				if (!usedTypesIdentyfiers.Contains(document.TypeId.GuidId))
				{
					if (result.Add(FDocumentsSymfonia.CheckRemovePermissions(document)).Error)
						return false;

					usedTypesIdentyfiers.Add(document.TypeId.GuidId);
				}
			}

			return true;
		}

		/// <summary>
		/// The provider splits the elements into documents that can be deleted and a map of those
		/// that cannot. The delete out value defaults to true, so it stays true when no
		/// confirmation is asked.
		/// </summary>
		public static bool ValidateDelete(CResult result, List<IDocument> elements, out bool delete, out List<IDocument> validDocuments, out Dictionary<string, int> invalidDocuments)
		{
			delete = true;
			validDocuments = null;
			invalidDocuments = null;

			if (_documentDataProvider != null)
				if (result.Add(_documentDataProvider.ValidateDelete(elements, out validDocuments, out invalidDocuments)).Error)
					return false;

			// The user is asked to confirm only when at least one document passed validation. The
			// plural form of the question is chosen by the total element count, not by the count
			// of valid documents.
			if (validDocuments.Count > 0)
			{
				if (_documentDataProvider != null)
					if (result.Add(_documentDataProvider.ConfirmDelete(elements.Count > 1, out delete)).Error)
						return false;
			}

			return true;
		}

		/// <summary>
		/// Deletes documents one by one and stops at the first failure. Documents deleted earlier
		/// in the loop stay deleted, because each one has its own TransScope.
		/// </summary>
		public static bool PerformDeleteDocuments(CResult result, List<IDocument> validDocuments)
		{
			foreach (IDocument document in validDocuments)
			{
				// The attempt is logged before the TransScope opens, so it is not tied to that
				// scope's Complete. The entry is written even when the removal below fails.
				if (result.Add(FDocumentsHistory.LogOnDocumentOperation(document.Id, DocumentHistoryLabels.EffortToDeleteDocument, DocumentsHierarchy.OperationTypes.EffortToDeleteDocument.Id)).Error)
					return false;

				// The removal and its success entry share one scope. Returning early skips
				// Complete, so neither is committed on its own.
				using (TransScope ts = new TransScope())
				{
					if (result.Add(PrilaDex.Documents.Services.FDocuments.RemoveDocument(document)).Error)
						return false;

					if (result.Add(FDocumentsHistory.LogOnDocumentOperation(document.Id, DocumentHistoryLabels.DoucmentDeleteSuccess, DocumentsHierarchy.OperationTypes.DoucmentDeleteSuccess.Id)).Error)
						return false;

					ts.Complete();
				}
			}

			return true;
		}

		/// <summary>
		/// Shows a message only when at least one document could not be deleted. The title reports
		/// a partial failure when some documents were valid. Otherwise it uses the singular or
		/// plural wording, based on how many elements were selected.
		/// </summary>
		public static void PerformFailMessage(int elementsCount, int validDocumentsCount, Dictionary<string, int> invalidDocuments)
		{
			if (invalidDocuments.Count > 0)
			{
				CResult msg = new CResult("Usuwanie dokumentów");
				string msgTitle = string.Empty;
				if (validDocumentsCount > 0)
				{
					msgTitle = "Nie udało się usunąć części z wybranych dokumentów";
				}
				else
				{
					msgTitle = elementsCount > 1 ?
						"Nie udało się usunąć wybranych dokumentów" :
						"Nie udało się usunąć wybranego dokumentu";
				}

				CResult msgErr = new CResult("Nie udało się usunąć części z wybranych dokumentów.");
				// Each map entry becomes one error line formatted as "key: value". For example,
				// the entry ("X", 2) gives "X: 2".
				foreach (KeyValuePair<string, int> pair in invalidDocuments)
				{
					msgErr.Add(new Exception(String.Format("{0}: {1}", pair.Key, pair.Value)));
				}
				msg.Add(msgErr);
				Messenger.ShowResult(msg, "", msgTitle);
			}
		}

		/// <summary>
		/// The full delete flow: a permission check per type, then provider validation with user
		/// confirmation, then deletion of the valid documents, then a report of the invalid ones.
		/// Each step writes into the same result and stops the flow on error.
		/// </summary>
		public static IResult DeleteDocuments(List<IDocument> elements)
		{
			CResult result = new CResult("DocumentWizardService.DeleteDocuments");

			try
			{
				if (!CheckDeletePermissions(result, elements))
					return result;

				bool delete = true;
				List<IDocument> validDocuments = null;
				Dictionary<string, int> invalidDocuments = null;

				if (!ValidateDelete(result, elements, out delete, out validDocuments, out invalidDocuments))
					return result;

				// When the user declines the confirmation, nothing is deleted, but the
				// invalid-document report below is still shown.
				if (delete)
				{
					if (!PerformDeleteDocuments(result, validDocuments))
						return result;
				}

				PerformFailMessage(elements.Count, validDocuments.Count, invalidDocuments);
			}
			catch (Exception ex)
			{
				result.Add(ex);
			}

			return result;
		}


		/// <summary>
		/// Forwards the unknown documents to the provider, which turns them into invoices.
		/// </summary>
		public static IResult CreateDocumentsFromUnknown(List<IDocument> list)
		{
			CResult result = new CResult("DocumentWizardService.CreateDocumentsFromUnknown");

			try
			{
				if (_documentDataProvider != null)
				    if (result.Add(_documentDataProvider.ProvideCreateInvoiceFromUnknownFiles(list)).Error)
						return result;
			}
			catch (Exception ex)
			{
				result.Add(ex);
			}

			return result;
		}

		/// <summary>
		/// Forwards sale documents to the provider for signing. With no provider set, it does
		/// nothing.
		/// </summary>
		public static IResult SignSaleDocuments(List<ISaleDocument> docsToSign)
		{
			CResult result = new CResult("DocumentWizardService.SignSaleDocuments");
			try
			{
				if (_documentDataProvider != null)
				{
					// The documents are copied into a new list because List<T> is invariant. A
					// List<ISaleDocument> cannot be passed where a List<IDocument> is expected.
					List<IDocument> documents = new List<IDocument>();
					foreach (ISaleDocument doc in docsToSign)
						documents.Add(doc);

				    if (result.Add(_documentDataProvider.ProvideSignDocuments(documents)).Error)
						return result;
				}
			}
			catch (Exception ex)
			{
				result.Add(ex);
			}

			return result;
		}

		/// <summary>
		/// Import without a preset file list. The import permission is checked first, so a user
		/// without that right gets an error even when no provider is set.
		/// </summary>
		public static IResult ImportDocuments()
		{
			CResult result = new CResult("DocumentWizardService.ImportDocuments");
			try
			{
				if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentsImport)).Error)
					return result;

			    if (_documentDataProvider != null)
			        if (result.Add(_documentDataProvider.ProvideImportDocuments()).Error)
			            return result;
			}
			catch (Exception ex)
			{
				result.Add(ex);
			}

			return result;
		}

		/// <summary>
		/// Same as the overload above, but passes preset file paths to the provider.
		/// </summary>
		public static IResult ImportDocuments(string[] fileNamesWithPath)
		{
			CResult result = new CResult("DocumentWizardService.ImportDocuments");
			try
			{
				if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentsImport)).Error)
					return result;

                if (_documentDataProvider != null)
				    if (result.Add(_documentDataProvider.ProvideImportDocuments(fileNamesWithPath)).Error)
						return result;
			}
			catch (Exception ex)
			{
				result.Add(ex);
			}

			return result;
		}

		/// <summary>
		/// Accepts the selected documents that can be accepted, after a permission check and one
		/// Yes/No confirmation for the whole batch. All documents share one result.
		/// </summary>
		public static IResult AcceptDocuments(List<IDocument> elements)
		{
			CResult result = new CResult("DocumentWizardService.AcceptDocuments");

			try
			{
				if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentAcceptation)).Error)
					return result;

				List<IDocument> acceptationDocuments = new List<IDocument>();
				foreach (IDocument element in elements)
				{
					// A document qualifies only if it is IAcceptable, not yet accepted, and not
					// rejected. Documents that are not IRejectable count as not rejected.
					if (element is IAcceptable)
                    {
                        IRejectable rejectable = element as IRejectable;
                        IAcceptable acceptable = element as IAcceptable;
                        IReceiveableDocument receiveable = element as IReceiveableDocument;
                        if (acceptable != null && !acceptable.IsAccepted &&
                            (rejectable == null || !rejectable.IsRejected))
                        {
                            acceptationDocuments.Add(element);
                        }
					}
				}

				// If nothing qualifies, a warning is shown and the result stays successful, so
				// callers see no error.
				if (acceptationDocuments.Count == 0)
				{
					Messenger.ShowWarning(elements.Count == 1 ? 
						"Status dokumentu uniemożliwia jego akceptację" :
						"Status dokumentów uniemożliwa ich akceptację");
					return result;
				}

				if (Messenger.AskYesNo(elements.Count == 1 ?
					"Czy chcesz zaakceptować wybrany dokument?" :
					"Czy chcesz zaakceptować wybrane dokumenty?") == MessengerResult.Yes)
				{
					foreach (IDocument document in acceptationDocuments)
					{
						// Inside this try, a return leaves through the finally below, which sees
						// result.Error and writes a failure entry to the history for this
						// document.
						try
						{
							IAcceptable acceptable = document as IAcceptable;
							IReceiveableDocument receiveable = document as IReceiveableDocument;
							// The accepted flag is set in memory first, and SaveDocument below
							// saves that state.
							acceptable.IsAccepted = true;

							using (TransScope ts = new TransScope())
							{
								if (result.Check(PrilaDex.Documents.Services.FDocuments.SaveDocument(document)).Error)
									return result;

								if (result.Check(FDocumentsHistory.LogOnDocumentOperation(document.Id, DocumentHistoryLabels.DocumentAcceptationSuccess, DocumentsHierarchy.OperationTypes.DocumentAcceptationSuccess.Id)).Error)
									return result;

								// Documents that carry a PoohDocumentUUID also have acceptance
								// sent to the service facade inside the same scope. A facade error
								// therefore keeps the local save from being completed.
								if (receiveable != null && receiveable.PoohDocumentUUID.HasValue)
								{
									if (result.Check(Services.Facades.FortePoohService.AcceptDocument(receiveable.PoohDocumentUUID.Value)).Error)
										return result;
								}

								// Complete is called only when the result has no error, so the
								// save, the history entry and the remote call are committed
								// together or not at all.
								if (result.Success)
								{
									ts.Complete();
								}
							}						
						}
						catch(Exception ex)
						{
							result.Add(ex);
						}
						finally
						{
							// Runs after both a returned error and a caught exception. The failure
							// entry is checked into the result, but its own outcome does not
							// change the control flow.
							if (result.Error)
							{
								result.Check(FDocumentsHistory.LogOnDocumentOperation(document.Id, DocumentHistoryLabels.EffortToAcceptDocumentFailure, DocumentsHierarchy.OperationTypes.EffortToAcceptDocumentFailure.Id));
							}
						}
					}					
				}
			}
			catch (Exception ex)
			{
				result.Add(ex);
			}

			return result;
		}

		/// <summary>
		/// Rejects the selected documents that can be rejected. For each one it asks for a
		/// rejection reason, which goes into the history entry and to the service facade.
		/// </summary>
		public static IResult RejectDocuments(List<IDocument> elements)
		{
			CResult result = new CResult("DocumentWizardService.RejectDocuments");

			try
			{
				if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentAcceptation)).Error)
					return result;

				List<IDocument> rejectationDocuments = new List<IDocument>();
				foreach (IDocument element in elements)
				{
					IRejectable rejectable = element as IRejectable;
					IAcceptable acceptable = element as IAcceptable;
					IReceiveableDocument receiveable = element as IReceiveableDocument;
					// Mirrors the acceptance filter. A document qualifies only if it is
					// IRejectable, not yet rejected, and not accepted.
					if (rejectable != null && !rejectable.IsRejected &&
						(acceptable == null || !acceptable.IsAccepted))
					{
						rejectationDocuments.Add(element);
					}
				}

				if (rejectationDocuments.Count == 0)
				{
					Messenger.ShowWarning(elements.Count == 1 ?
						"Status dokumentu uniemożliwia jego odrzucenie" :
						"Status dokumentów uniemożliwia ich odrzucenie");
					return result;
				}

				if (Messenger.AskYesNo(rejectationDocuments.Count == 1 ?
					"Czy chcesz odrzucić wybrany dokument?" :
					"Czy chcesz odrzucić wybrane dokumenty?") == MessengerResult.Yes)
				{
					// lastMultiReject and description keep their values across loop iterations, so
					// a reason entered once can be reused for the remaining documents.
					bool lastMultiReject = false;
					string description = "";
					List<IInteligentTextValue> inputValues = new List<IInteligentTextValue>();

					inputValues.Add(new InteligentTextValue("1", "Powód odrzucenia", "", true, 255));

					// The "apply to all" field is offered only when more than one document will be
					// rejected. For a single document the dialog has just the reason field.
					if (rejectationDocuments.Count > 1)
					{
						inputValues.Add(new InteligentTextValue("2", "Zastosuj dla wszystkich", false));
					}

					foreach (IDocument document in rejectationDocuments)
					{
						// Once the user ticks "apply to all", the dialog is skipped for every
						// later document, and each of them gets the same description.
						if (!lastMultiReject)
						{
							Dictionary<string, string> inputResult;
							if (InteligentValuesForm.ShowFormValues(String.Format("Odrzucenie dokumentu: {0}", document.ToString()), "150611",
								inputValues, out inputResult) != DialogResult.OK)
							{
								// Cancelling the dialog stops the whole loop with an error result.
								// Documents already rejected in earlier iterations stay rejected.
								result.Add(new Exception("Operacja anulowana przez użytkownika"));
								return result;
							}
							else
							{
								description = inputResult["1"];

								if (inputResult.ContainsKey("2"))
								{
									// The dialog value for key "2" is parsed with Boolean.Parse,
									// so it must read as "True" or "False".
									lastMultiReject = Boolean.Parse(inputResult["2"]);
								}
							}										
						}

						try
						{
							IRejectable rejectable = document as IRejectable;
							IReceiveableDocument receiveable = document as IReceiveableDocument;
							rejectable.IsRejected = true;

							using (TransScope ts = new TransScope())
							{
								if (result.Check(PrilaDex.Documents.Services.FDocuments.SaveDocument(document)).Error)
									return result;

                                // Without a reason the plain success label is logged. Otherwise
                                // the reason is formatted into the descriptive label, with the
                                // same operation type in both cases.
                                if (String.IsNullOrEmpty(description))
								{
									if (result.Check(FDocumentsHistory.LogOnDocumentOperation(document.Id, DocumentHistoryLabels.DocumentRejectionSuccess, DocumentsHierarchy.OperationTypes.DocumentRejectionSuccess.Id)).Error)
										return result;
								}
								else 
								{
									if (result.Check(FDocumentsHistory.LogOnDocumentOperation(document.Id, 
										String.Format(DocumentHistoryLabels.DocumentRejectionSuccessDescripted, description), 
										DocumentsHierarchy.OperationTypes.DocumentRejectionSuccess.Id)).Error)
										return result;
								}

								// Passes the same description to the remote rejection, so the
								// local history entry and the remote rejection carry the same
								// reason.
								if (receiveable != null && receiveable.PoohDocumentUUID.HasValue)
								{
									if (result.Check(Services.Facades.FortePoohService.RejectDocument(receiveable.PoohDocumentUUID.Value, description)).Error)
										return result;
								}

								if (result.Success)
								{
									ts.Complete();
								}
							}
						}
						catch (Exception ex)
						{
							result.Add(ex);
						}
						finally
						{
							if (result.Error)
							{
								result.Check(FDocumentsHistory.LogOnDocumentOperation(document.Id, DocumentHistoryLabels.EffortToRejectDocumentFailure, DocumentsHierarchy.OperationTypes.EffortToRejectDocumentFailure.Id));
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				result.Add(ex);
			}

			return result;
		}

		/// <summary>
		/// Reverts the acceptance of one document. The steps run in this order: permission check,
		/// then IAcceptable and CanCancelAcceptation checks, which throw into the result, then a
		/// check that the document is accepted, which only warns, then confirmation.
		/// </summary>
		public static IResult CancelDocumentAcceptation(IDocument document)
		{
			CResult result = new CResult("DocumentWizardService.CancelDocumentAcceptation");

			try
			{
				if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentAcceptation)).Error)
					return result;

				IAcceptable acceptable = document as IAcceptable;
				if (acceptable == null)
					throw new Exception("Wybrany dokument nie podlega akceptacji");

				if (!acceptable.CanCancelAcceptation)
					throw new Exception("Nie można anulować akceptacji wybranego dokumentu");

				if (acceptable.IsAccepted)
				{
					if (Messenger.AskYesNo("Czy chcesz anulować akceptację wybranego dokumentu?") == MessengerResult.Yes)
					{
						// The attempt is logged before the remote check, so an attempt is recorded
						// even when the remote state blocks the cancellation.
						if (result.Check(FDocumentsHistory.LogOnDocumentOperation(document.Id, DocumentHistoryLabels.EffortToCancelAcceptation, DocumentsHierarchy.OperationTypes.EffortToCancelAcceptation.Id)).Error)
							return result;

						IReceiveableDocument receiveableDocument = document as IReceiveableDocument;
						if (receiveableDocument != null && receiveableDocument.PoohDocumentUUID.HasValue)
						{
							// A document already accepted or rejected on the remote side cannot be
							// reverted locally. The exception is caught below and becomes the
							// result's error.
							if (Services.Facades.FortePoohService.IsDocumentAcceptedRejected(receiveableDocument.PoohDocumentUUID.Value))
								throw new Exception("Nie można anulować akceptacji wybranego dokumentu.\r\nDokument został zaakceptowany w serwisie b2b-exchange.example");
						}							

						// The flag is cleared only after every blocking check has passed, and it
						// is then saved together with the success entry in one scope.
						acceptable.IsAccepted = false;

						using (TransScope ts = new TransScope())
						{
							if (result.Check(PrilaDex.Documents.Services.FDocuments.SaveDocument(document)).Error)
								return result;

							if (result.Check(FDocumentsHistory.LogOnDocumentOperation(document.Id, DocumentHistoryLabels.DocumentAcceptationCancelSuccess, DocumentsHierarchy.OperationTypes.DocumentAcceptationCancelSuccess.Id)).Error)
								return result;

							if (result.Success)
							{
								ts.Complete();
							}
						}
					}
				}
				else
					Messenger.ShowWarning("Wybrany dokument nie jest zaakceptowany");
			}
			catch (Exception ex)
			{
				result.Add(ex);
			}

			return result;
		}

		/// <summary>
		/// The rejection counterpart of CancelDocumentAcceptation, with the same order of checks,
		/// logging, remote check and saving.
		/// </summary>
		public static IResult CancelDocumentRejectation(IDocument document)
		{
			CResult result = new CResult("DocumentWizardService.CancelDocumentRejectation");

			try
			{
				if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentAcceptation)).Error)
					return result;

				IRejectable rejectable = document as IRejectable;
				if (rejectable == null)
					throw new Exception("Wybrany dokument nie podlega odrzuceniu");

				if (!rejectable.CanCancelRejection)
					throw new Exception("Nie można anulować odrzucenia wybranego dokumentu");
				
				if (rejectable.IsRejected)
				{
					if (Messenger.AskYesNo("Czy chcesz anulować odrzucenie wybranego dokumentu?") == MessengerResult.Yes)
					{
						if (result.Check(FDocumentsHistory.LogOnDocumentOperation(document.Id, DocumentHistoryLabels.EffortToCancelRejectation, DocumentsHierarchy.OperationTypes.EffortToCancelRejectation.Id)).Error)
							return result;

						IReceiveableDocument receiveableDocument = document as IReceiveableDocument;
						if (receiveableDocument != null && receiveableDocument.PoohDocumentUUID.HasValue)
						{
							if (Services.Facades.FortePoohService.IsDocumentAcceptedRejected(receiveableDocument.PoohDocumentUUID.Value))
								throw new Exception("Nie można anulować odrzucenia wybranego dokumentu.\r\nDokument został odrzucony w serwisie www.b2b-exchange.example");
						}

						rejectable.IsRejected = false;

						using (TransScope ts = new TransScope())
						{
							if (result.Check(PrilaDex.Documents.Services.FDocuments.SaveDocument(document)).Error)
								return result;

							if (result.Check(FDocumentsHistory.LogOnDocumentOperation(document.Id, DocumentHistoryLabels.DocumentRejectationCancelSuccess, DocumentsHierarchy.OperationTypes.DocumentRejectationCancelSuccess.Id)).Error)
								return result;

							if (result.Success)
							{
								ts.Complete();
							}
						}
					}
				}
				else
					Messenger.ShowWarning("Wybrany dokument nie jest odrzucony");
			}
			catch (Exception ex)
			{
				result.Add(ex);
			}

			return result;
		}

		/// <summary>
		/// Verification with the summary dialog shown.
		/// </summary>
		public static IResult VerifyPurchaseDocumentsSignature(List<IPurchaseDocument> elements)
		{
			return VerifyPurchaseDocumentsSignature(elements, false);
		}

		/// <summary>
		/// Verifies the signature of each purchase document, stores the outcome in IsVerified, and
		/// writes a positive or negative history entry. At the end it shows one combined summary
		/// unless silentMode is set.
		/// </summary>
		public static IResult VerifyPurchaseDocumentsSignature(List<IPurchaseDocument> elements, bool silentMode)
		{
			CResult result = new CResult("DocumentWizardService.VerifyPurchaseDocumentSignature");

			try
			{
				if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_ElectronicInvoiceSignVerification)).Error)
					return result;
				if (result.Add(DocumentsSystemParametersService.CheckElectronicInvoicesUsage()).Error)
					return result;

				List<IResult> verifyResults = new List<IResult>();

				foreach (IPurchaseDocument document in elements)
				{
					if (result.Check(FDocumentsHistory.LogOnDocumentOperation(document.Id, DocumentHistoryLabels.EffortToCheckOutDocument, DocumentsHierarchy.OperationTypes.EffortToCheckOutDocument.Id)).Error)
						return result;

					// One paper document throws and stops the whole batch. Documents verified
					// earlier in the loop have already been saved.
					if (!document.IsElectronic)
						throw new Exception("Nie można zweryfikować papierowego dokumentu zakupu.");

					bool valid;
					// Each per-document result is kept for the summary. Its outcome is also
					// returned through valid, even when verification itself reported errors, in
					// which case valid is false.
					verifyResults.Add(_VerifyPurchaseDocumentSignature(document, out valid));
					bool sameResult = !document.IsVerified.Equals(valid);
					document.IsVerified = valid;

					using (TransScope ts = new TransScope())
					{
						if (result.Check(PrilaDex.Documents.Services.FDocuments.SaveDocument(document)).Error)
							return result;

						if (result.Check(FDocumentsHistory.LogOnDocumentOperation(document.Id,
							valid ? DocumentHistoryLabels.DocSignVerificationPositive : DocumentHistoryLabels.DocSignVerificationNegative,
							valid ? DocumentsHierarchy.OperationTypes.DocSignVerificationPositive.Id : DocumentsHierarchy.OperationTypes.DocSignVerificationNegative.Id)).Error)
							return result;

						if (result.Success)
						{
							ts.Complete();
						}
					}
				}

				// Builds one block per document: its first info line, which is always set by
				// _VerifyPurchaseDocumentSignature, followed by its errors. The indent grows with
				// each error. For example, two errors produce "\n  - first" and then "\n    -
				// second". Blocks are separated by a newline.
				string message = "";
				foreach (IResult vResult in verifyResults)
				{
					const string INFO = "- ";
					if (message != "")
						message += "\n";
					if (vResult.UsersInfos.Length > 0)
						message += vResult.UsersInfos[0];

					if (vResult.Error)
					{
						string indentString = "";
						foreach (Exception ex in vResult.GetErrors(true))
						{
							indentString += "  ";
							message += "\n";
							message += indentString;
							message += INFO;
							message += ex.Message;
						}
					}
				}

				// silentMode suppresses only the dialog. The verification, saving and history
				// entries still run.
				if (!String.IsNullOrEmpty(message) && !silentMode)
					Messenger.ShowMessage("Wynik weryfikacji dokumentów:\r\n\r\n" + message);
			}
			catch (Exception ex)
			{
				result.Add(ex);
			}

			return result;
		}

		/// <summary>
		/// For unknown documents that came from the remote service, rejects each one remotely and
		/// then removes it locally. This requires both the acceptance right and the delete right.
		/// </summary>
		public static IResult RejectAndDeleteUnknownDocuments(List<IUnknownDocument> elements)
		{
			CResult result = new CResult("DocumentWizardService.RejectAndDeleteUnknownDocuments");

			try
			{
				if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentAcceptation)).Error)
					return result;

				if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentsDelete)).Error)
					return result;

				List<IUnknownDocument> rejectationDocuments = new List<IUnknownDocument>();
				foreach (IUnknownDocument element in elements)
				{
					// Only documents that carry a PoohDocumentUUID qualify, because the remote
					// rejection needs that id.
					if (element.PoohDocumentUUID.HasValue)
					{
						rejectationDocuments.Add(element);
					}
				}

				if (rejectationDocuments.Count == 0)
				{
					Messenger.ShowWarning(elements.Count == 1 ?
						"Nie można odrzucić dokumentu, który nie pochodzi z serwisu www.b2b-exchange.example" :
						"Nie można odrzucać dokumentów, które nie pochodzą z serwisu www.b2b-exchange.example");
					return result;
				}

				if (Messenger.AskYesNo(rejectationDocuments.Count == 1 ?
					"Czy chcesz odrzucić i usunąć wybrany dokument nieznany?" :
					"Czy chcesz odrzucić i usunąć wybrane dokumenty nieznane?") == MessengerResult.Yes)
				{
					bool lastMultiReject = false;
					string description = "";
					List<IInteligentTextValue> inputValues = new List<IInteligentTextValue>();

					inputValues.Add(new InteligentTextValue("1", "Powód odrzucenia", "", true, 255));

					if (rejectationDocuments.Count > 1)
					{
						inputValues.Add(new InteligentTextValue("2", "Zastosuj dla wszystkich", false));
					}

					// The reason dialog and "apply to all" work the same way as in
					// RejectDocuments, with a different form identifier.
					foreach (IUnknownDocument document in rejectationDocuments)
					{
						if (!lastMultiReject)
						{
							Dictionary<string, string> inputResult;
							if (InteligentValuesForm.ShowFormValues(String.Format("Odrzucenie dokumentu: {0}", document.ToString()), "160611",
								inputValues, out inputResult) != DialogResult.OK)
							{
								result.Add(new Exception("Operacja anulowana przez użytkownika"));
								return result;
							}
							else
							{
								description = inputResult["1"];

								if (inputResult.ContainsKey("2"))
								{
									lastMultiReject = Boolean.Parse(inputResult["2"]);
								}
							}
						}

						try
						{
							// The remote rejection comes first. If it fails, the method returns
							// before the local removal, and the document is kept.
							using (TransScope ts = new TransScope())
							{
								if (result.Check(Services.Facades.FortePoohService.RejectDocument(document.PoohDocumentUUID.Value, description)).Error)
									return result;

								if (result.Check(PrilaDex.Documents.Services.FDocuments.RemoveDocument(document.Id)).Error)
									return result;

								if (result.Success)
								{
									ts.Complete();
								}
							}
						}
						catch (Exception ex)
						{
							result.Add(ex);
						}
						finally
						{
							if (result.Error)
							{
								result.Check(FDocumentsHistory.LogOnDocumentOperation(document.Id, DocumentHistoryLabels.EffortToRejectDocumentFailure, DocumentsHierarchy.OperationTypes.EffortToRejectDocumentFailure.Id));
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				result.Add(ex);
			}

			return result;
		}

		/// <summary>
		/// Returns the provider's wizard steps for creating a company. The callback is passed
		/// through to supply the company and licence data.
		/// </summary>
		public static IList<IWizardStep> CreateCompanyWithAdditonalSteps(NotifyOutEventHandler<ICompany, ILicence> getCompanyAndLicenceData)
		{
			return _documentDataProvider.ProvideCreateCompanyWithAdditonalPoohServiceSteps(getCompanyAndLicenceData);
		}

		#region private methods
		/// <summary>
		/// Verifies one document and reports validity through outvalid. outvalid becomes true only
		/// when the signature check and the contractor-certificate check both succeed. Any early
		/// return or exception leaves it false.
		/// </summary>
		private static IResult _VerifyPurchaseDocumentSignature(IPurchaseDocument document, out bool outvalid)
		{
			CResult result = new CResult("VerifyPurchaseDocumentSignature");
			outvalid = false;

			try
			{
				// The original-content attachment is required. The signature attachment is
				// optional and, when missing, is treated as an embedded signature.
				IAttachment docContentAttachment = _GetOriginalContentAttachmentFromDocument(document);
				IAttachment signatureContentAttachment = _GetSignatureAttachmentFromDocument(document);

				if (docContentAttachment == null)
					throw new Exception("Nie udało się pobrać załącznika - dokumentu oryginalnego");

				X509Certificate contractorCertificate = null;
				bool signValid = false;
				
				// The attachment content is exposed as a file path for the verification calls. It
				// is valid only inside this using block.
				using (TemporaryFileScope docContentAttachmentFile = new TemporaryFileScope(docContentAttachment.Name, docContentAttachment.Content))
				{
					FileInfo docContentInfo = new FileInfo(docContentAttachmentFile.FileNameWithPath);
					// With a detached signature file, the contractor certificate and an initial
					// validity come from that file. Otherwise contractorCertificate stays null for
					// the format-specific checks below.
					if (signatureContentAttachment != null)
					{
						using (TemporaryFileScope signatureContentAttachmentFile = new TemporaryFileScope(signatureContentAttachment.Name, signatureContentAttachment.Content))
						{
							if (result.Check(SageElectronicDocumentInterchange.GetSignatureFromDocument(signatureContentAttachmentFile.FileNameWithPath, docContentAttachmentFile.FileNameWithPath, out contractorCertificate, out signValid)).Error)
								return result;
						}
					}

					// The branch is chosen by the file extension. The match is case-sensitive, so
					// ".XML" or ".PDF" falls through to the exception below.
					if (docContentInfo.Extension.EndsWith("xml"))
					{
						System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
						xmlDoc.Load(docContentAttachmentFile.FileNameWithPath);

						if (result.Check(SageElectronicDocumentInterchange.VerifyXmlDocument(xmlDoc, contractorCertificate, out contractorCertificate)).Error)
							return result;
						// For XML and PDF files, validity is redefined as whether the format check
						// produced a certificate. This replaces any value set from the detached
						// signature.
						signValid = (contractorCertificate != null);
					}
					else if (docContentInfo.Extension.EndsWith("pdf"))
					{
                        // These named PDF sections are passed to the verifier as sections to
                        // ignore.
                        System.Collections.Generic.List<string> ignoredSectionsList = new System.Collections.Generic.List<string>();
                        ignoredSectionsList.Add(Consts.PdfXmlSectionName_eFaktura);
                        ignoredSectionsList.Add(Consts.PdfXmlSectionName_eZgoda);

						if (result.Check(SageElectronicDocumentInterchange.VerifyPdfFile(docContentAttachmentFile.FileNameWithPath, contractorCertificate, ignoredSectionsList, out contractorCertificate)).Error)
							return result;
						signValid = (contractorCertificate != null);
					}
					else
					{
						throw new Exception(String.Format("Nieweryfikowalny typ pliku: {0}", docContentAttachment.Name));
					}

					// The contractor check runs only for a valid signature. It may also change
					// signValid to false.
					if (signValid)
					{
						try
						{
							// The handler is attached only for this call and removed in the
							// finally block. Because the event is static, leaving it attached
							// would repeat the prompt for later calls.
							SageElectronicDocumentInterchange.ContractorCertificateAdding += new EventHandler<CancelAddCertEventArgs>(SageElectronicDocumentInterchange_ContractorCertificateAdding);
							if (result.Check(SageElectronicDocumentInterchange.VerifyContractorCertificateByDocumentData(contractorCertificate, document, out signValid)).Error)
								return result;
						}
						finally
						{
							SageElectronicDocumentInterchange.ContractorCertificateAdding -= new EventHandler<CancelAddCertEventArgs>(SageElectronicDocumentInterchange_ContractorCertificateAdding);
						}
					}
				}

				outvalid = signValid;
			}
			catch (Exception ex)
			{
				result.Add(ex);
			}
			finally
			{
				// The non-short-circuit & still needs both values. The summary info line is always
				// added: it is positive only for an error-free result with a valid signature, and
				// negative otherwise.
				if (result.Success & outvalid)
					result.AddInfo(String.Format("Weryfikacja podpisu dokumentu '{0}':  wynik pozytywny.", document.Number));
				else
					result.AddInfo(String.Format("Weryfikacja podpisu dokumentu '{0}':  wynik negatywny.", document.Number));
			}

			return result;
		}

		/// <summary>
		/// Returns the first File or ImportableFile attachment whose content type is the original
		/// document, or null if there is none. Attachments without a content type are skipped.
		/// </summary>
		private static IAttachment _GetOriginalContentAttachmentFromDocument(IDocument document)
		{
			if (document == null)
				throw new ArgumentNullException("document");

			foreach (IAttachment attachment in document.Attachments)
			{
				if ((attachment.Type == AttachmentType.File || attachment.Type == AttachmentType.ImportableFile) &&
					attachment.ContentType != null &&
					attachment.ContentType.Id.GuidId == DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.OriginalDocument.Guid)
					return attachment;
			}

			return null;
		}

		/// <summary>
		/// Same search as above, but for the signature content type.
		/// </summary>
		private static IAttachment _GetSignatureAttachmentFromDocument(IDocument document)
		{
			if (document == null)
				throw new ArgumentNullException("document");

			foreach (IAttachment attachment in document.Attachments)
			{
				if ((attachment.Type == AttachmentType.File || attachment.Type == AttachmentType.ImportableFile) &&
					attachment.ContentType != null &&
					attachment.ContentType.Id.GuidId == DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.Signature.Guid)
					return attachment;
			}

			return null;
		}

		/// <summary>
		/// Called while the contractor certificate is being verified, when the document's
		/// certificate is not yet stored. sender is expected to be the certificate, and when
		/// present its Subject is shown in brackets.
		/// </summary>
		private static void SageElectronicDocumentInterchange_ContractorCertificateAdding(object sender, CancelAddCertEventArgs e)
		{
			X509Certificate contractorCertificate = null;
			contractorCertificate = sender as X509Certificate;
			X509Certificate2 contractorCertificate2 = null;
			if (contractorCertificate != null)
				contractorCertificate2 = new X509Certificate2(contractorCertificate);

			string certDisplayName = "";
			if (contractorCertificate2 != null)
				certDisplayName = " [" + contractorCertificate2.Subject + "]";

			// Only users with the contractor-stamp management right are asked whether to add the
			// certificate. Other users get a warning, and the addition is cancelled.
			if (SecurityManager.GetCurrentUserOperationRight(PermissionData.EDF_Permission_ContractorStampsManagement))
			{
				string question = String.Format("Dokument '{0}' wystawiony przez kontrahenta '{1}' jest podpisany certyfikatem nieobecnym w bazie:\n{2}", e.DocNumber, e.ContractorShortcut, certDisplayName);
				question += "\nMożliwe będzie dodanie go do bazy, przypisanie do kontrahenta oraz zweryfikowanie nienaruszenia treści dokumentu od momentu podpisania.";
				question += String.Format("\nCzy dodać certyfikat do bazy i przypisać go kontrahentowi '{0}' ?", e.ContractorShortcut);

				// Answering Yes clears Cancel. Answering No leaves Cancel at the value it already
				// had.
				if (Messenger.AskYesNo(question) == MessengerResult.Yes)
					e.Cancel = false;
			}
			else
			{
				e.Cancel = true;
				string error = String.Format("Dokument '{0}' wystawiony przez kontrahenta '{1}' jest podpisany certyfikatem nieobecnym w bazie:\n{2}", e.DocNumber, e.ContractorShortcut, certDisplayName);
				error += "\nUżytkownik nie ma prawa do zarządzania certyfikatami kontrahentów wobec tego nie może dodać go do bazy.";
				error += "\nZweryfikowanie podpisu kontrahenta niemożliwe.";
				Messenger.ShowWarning(error);
			}
		}
		#endregion
	}
}

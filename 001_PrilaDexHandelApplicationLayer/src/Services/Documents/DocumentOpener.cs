/*
 * Pairs an open action with the predicate that decides whether the action applies to a given
 * related document, and exposes both read-only exactly as they were passed.
 */
using System;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;

namespace PrilaDex.Handel.ApplicationLayer.Services.Documents
{
	public class DocumentOpener
	{
		public Action<RelatedDocuments> OpenDocument { get; }
		public Func<RelatedDocuments, bool> CanOpenDocument { get; }

		public DocumentOpener(Action<RelatedDocuments> openDocument, Func<RelatedDocuments, bool> canOpenDocument)
		{
			OpenDocument = openDocument;
			CanOpenDocument = canOpenDocument;
		}
	}
}

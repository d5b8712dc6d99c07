/*
 * Sends a related document to the first registered opener whose predicate accepts it. When no
 * opener accepts it, an error message is shown instead. Openers are checked in registration order,
 * so an earlier registration wins over a later one that accepts the same document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;

namespace PrilaDex.Handel.ApplicationLayer.Services.Documents
{
	public class CustomRelatedDocumentsOpener : ICustomRelatedDocumentsOpener
	{
		private readonly IShowMessage showMessage;

		List<DocumentOpener> documentOpeners = new List<DocumentOpener>();
		public CustomRelatedDocumentsOpener(IShowMessage showMessage)
		{
			this.showMessage = showMessage;
		}

		public void OpenRelatedDocument(RelatedDocuments relatedDocument)
		{

			var opener = documentOpeners.FirstOrDefault(x => x.CanOpenDocument(relatedDocument));

			if (opener == null)
			{
				showMessage.ShowError($"Brak zarejestrowanego modułu obsługującego '{relatedDocument.GroupDescription}'");
				return;
			}

			opener?.OpenDocument.Invoke(relatedDocument);
		}

		public void RegisterRelatedDocument(Action<RelatedDocuments> openDocument, Func<RelatedDocuments, bool> canOpenDocument)
		{
			// Duplicates are not checked, so each call appends another opener to the end of the
			// list.
			documentOpeners.Add(new DocumentOpener(openDocument, canOpenDocument));
		}
	}
}

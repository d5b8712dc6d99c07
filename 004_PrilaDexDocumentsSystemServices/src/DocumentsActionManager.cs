/*
 * Loads stored documents for a set of identifiers, returning an IResult status and the documents
 * through an out list. Both methods fetch rows with FDocuments.GetDocuments inside a
 * ReadOnDemandCache scope and dispose the row enumerable after reading it. GetDocumentsByIds
 * returns the rows as they come. GetSpecificDocumentsByIds turns each row into a typed document
 * through its type's provider, keeps only the requested type and merges rows that share an integer
 * id. Failures are recorded in the result rather than thrown, and the out list stays null when
 * that happens.
 */
using System;
using System.Collections.Generic;

using Symfonia.Common.Defs;

using PrilaDex.Documents;
using Symfonia.Common.StructTree;
using PrilaDex.Defs;

using PrilaDex.OnDemand;
using PrilaDex.Documents.Services;

namespace PrilaDex.DocumentsSystem.Services
{
  public static class DocumentsActionManager
  {

    /// <summary>
    /// Null or empty ids yield an empty list, not null. The list stays null if the fetch reports an
    /// error or anything throws.
    /// </summary>
    public static IResult GetDocumentsByIds(IEnumerable<IIdentifier> ids, out List<IDocument> documents)
    {
      CResult res = new CResult("DocumentsActionManager.GetDocumentsByIds");
      documents = null;
      try
      {
        List<IDocument> docs = new List<IDocument>();
        // Counting copies ids into a list, so the sequence is enumerated here and again by
        // GetDocuments.
        if ((ids != null) && (new List<IIdentifier>(ids).Count > 0))
        {
          using (new ReadOnDemandCache())
          {
            IDREnumerable<DBDocument> en;
            // On a failed fetch it returns at once with documents still null; the cache scope is
            // still ended by its using block.
            if (res.Check(FDocuments.GetDocuments(ids, out en)).Error) return res;

            using (en)
            {
              foreach (DBDocument doc in en)
                docs.Add(doc);
            }
          }
        }
        documents = new List<IDocument>(docs);
      }
      catch (Exception ex)
      {
        res.Add(ex);
      }
      return res;
    }

    /// <summary>
    /// Pobiera określonego typu dokumenty bez określonych wcześniej dependencies, tzn. tylko: id, data, kontrahent
    /// Zwraca List (a nie enumerację) dla zwiększenia wydajności
    /// </summary>
    public static IResult GetSpecificDocumentsByIds<TSpecificDocument>(IEnumerable<IIdentifier> ids, out List<TSpecificDocument> documents)
        where TSpecificDocument : IDocument
    {
      CResult res = new CResult("DocumentsActionManager.GetSpecificDocumentsByIds");
      documents = null;
      Dictionary<int, TSpecificDocument> docsDict = new Dictionary<int, TSpecificDocument>();

      try
      {
        List<TSpecificDocument> docs = new List<TSpecificDocument>();
        if ((ids != null) && (new List<IIdentifier>(ids).Count > 0))
        {
          using (new ReadOnDemandCache())
          {
            IDREnumerable<DBDocument> en;
            // Unlike GetDocumentsByIds, this does not return on error; reading goes on whenever an
            // enumerable came back.
            res.CheckAndVerify(FDocuments.GetDocuments(ids, out en));
            if (en != null)
            {
              using (en)
              {
                foreach (DBDocument doc in en)
                {
                  if (doc.DocumentsType == null || doc.DocumentsType.DocumentProvider == null)
                  {
                    // The exception is caught below, so one row without a type or provider ends
                    // the whole call with documents null.
                    throw new InvalidOperationException(String.Format(System.Globalization.CultureInfo.CurrentCulture, "Brak provider'a dla dokumentu \"{0}\".", doc.ToString()));
                  }
                  IDocument newDoc = doc.DocumentsType.DocumentProvider.CreateDocument(doc);
                  // Rows whose provider builds some other document type are dropped without
                  // notice.
                  if (newDoc is TSpecificDocument)
                  {

                    // The first row for an id is kept; later rows with the same id only contribute
                    // subjects the kept one lacks.
                    if (!(docsDict.ContainsKey(newDoc.Id.IntId)))
                      docsDict.Add(newDoc.Id.IntId, (TSpecificDocument)newDoc);
                    else
                    {
                      if (newDoc.Subjects != null && newDoc.Subjects.Count > 0)
                      {
                        IDocument documentFromDict = (IDocument)docsDict[newDoc.Id.IntId];
                        // Subjects are merged only if the kept document already has some; when it
                        // has none, later rows' subjects are ignored.
                        if (documentFromDict.Subjects != null && documentFromDict.Subjects.Count > 0)
                        {
                          bool docsAdded = false;
                          foreach (IDocumentSubject subjToAdd in newDoc.Subjects)
                          {
                            bool subjAlreadyOnDoc = false;
                            foreach (IDocumentSubject subjFromDocFromDict in documentFromDict.Subjects)
                              if (subjToAdd.Id.IntId == subjFromDocFromDict.Id.IntId)
                              {
                                subjAlreadyOnDoc = true;
                              }
                            // Example: kept document 7 has subject 3 and a new row for 7 has
                            // subjects 3 and 5, so only 5 is added.
                            if (!subjAlreadyOnDoc)
                            {
                              documentFromDict.AddSubject(subjToAdd);
                              docsAdded = true;
                            }
                          }
                          if (docsAdded)
                          {
                            // After any merge the entry is replaced by a new document the provider
                            // builds from the merged one.
                            docsDict[newDoc.Id.IntId] = (TSpecificDocument)documentFromDict.DocumentsType.DocumentProvider.CreateDocument(documentFromDict);
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
        // Output order follows dictionary enumeration, not the order of ids.
        documents = new List<TSpecificDocument>();
        foreach (TSpecificDocument doc in docsDict.Values)
          documents.Add(doc);
      }
      catch (Exception ex)
      {
        res.Add(ex);
      }
      return res;
    }
  }
}

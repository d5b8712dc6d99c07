using System.Collections.Generic;
using PrilaDex.Documents;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsRepository
{
    /// <summary>
    /// Performs a document action on the selected documents (their identifiers).
    /// </summary>
    public delegate IResult PerformAction(IList<IIdentifier> identifiers, PerformActionArgs args);

    /// <summary>
    /// Whether a document action is available at all.
    /// </summary>
    public delegate bool IsActionEnabled();

    /// <summary>
    /// Whether a document action is available for the selected documents (their identifiers).
    /// </summary>
    public delegate bool IsActionEnabledForData(IList<IIdentifier> identifiers);

    /// <summary>
    /// Whether a document action is available for the selected documents.
    /// </summary>
    public delegate bool IsActionEnabledForDocuments(IEnumerable<IDocument> documents);
}

using System;
using System.Collections.Generic;
using Symfonia.Common.Defs;

namespace PrilaDex.Documents
{
    /// <summary>
    /// A document read only in the columns the list shows: its identifier, the values of the shown features and the
    /// way to read the whole document when it is needed.
    /// </summary>
    public struct DocumentResultData
    {
        public DocumentResultData(IIdentifier identifier, DocumentDisplayData displayData, Func<IIdentifier, IDocument> reload)
        {
            Identifier = identifier;
            DisplayData = displayData;
            Reload = reload;
        }

        public IIdentifier Identifier { get; }
        public DocumentDisplayData DisplayData { get; }
        public Func<IIdentifier, IDocument> Reload { get; }
    }

    /// <summary>Values of a document's shown features, by feature identifier.</summary>
    public class DocumentDisplayData
    {
        private readonly Dictionary<Guid, IList<object>> values = new Dictionary<Guid, IList<object>>();

        public bool Contains(Guid featureId) => values.ContainsKey(featureId);

        public IList<object> GetValues(Guid featureId) => values.TryGetValue(featureId, out IList<object> v) ? v : null;

        public void SetValues(Guid featureId, IList<object> featureValues) => values[featureId] = featureValues;
    }

    /// <summary>
    /// Where a shown feature's value is read from: a data column of the document, or a feature of the type's
    /// classification; an organisation column also names the role of the subject it refers to.
    /// </summary>
    public class DocumentResultColumn
    {
        public DocumentDataColumn DataColumn { get; set; }
        public DocumentFeatureColumn FeatureColumn { get; set; }
        public DisplayFeatureType FeatureType { get; set; }
        public IIdentifier RequestedFeatureRole { get; set; }
    }
}

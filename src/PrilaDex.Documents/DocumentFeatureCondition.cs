using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;

namespace PrilaDex.Documents
{
    /// <summary>A feature of documents given by a dimension of a classification of their type.</summary>
    public class DocumentFeatureColumn
    {
        public DocumentFeatureColumn(Guid classificationUniqueId, Guid dimensionUniqueId)
        {
            ClassificationUniqueId = classificationUniqueId;
            DimensionUniqueId = dimensionUniqueId;
        }

        public Guid ClassificationUniqueId { get; }
        public Guid DimensionUniqueId { get; }

        /// <summary>Name under which a document keeps the feature's value among its properties.</summary>
        public virtual string PropertyName => ClassificationUniqueId.ToString("D", CultureInfo.InvariantCulture) + ":" + DimensionUniqueId.ToString("D", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// A condition on documents by the value of a feature of their classification, kept among the document's
    /// properties under the feature's name: the documents whose value meets the operation.
    /// </summary>
    public class DocumentFeatureCondition : ICondition
    {
        public DocumentFeatureCondition(DocumentFeatureColumn featureColumn, object value) : this(featureColumn, SSOperationType.Equal, value) { }

        public DocumentFeatureCondition(DocumentFeatureColumn featureColumn, SSOperationType operation, object value)
        {
            FeatureColumn = featureColumn ?? throw new ArgumentNullException(nameof(featureColumn));
            Operation = operation;
            Value = value;
        }

        public SSLogic Logic => SSLogic.Main;
        public DocumentFeatureColumn FeatureColumn { get; }
        public SSOperationType Operation { get; }
        public object Value { get; }

        public string ToSql(SqlCommand command)
        {
            var ds = new DataSetDocuments();
            var properties = ds.DocumentsProperties;
            // Property values are kept as invariant text (an identifier by its Guid).
            object value = Value is IIdentifier id ? id.GuidId.ToString()
                : Value == null || Value is string || Value is System.Collections.IEnumerable ? Value
                : Convert.ToString(Value, CultureInfo.InvariantCulture);
            string where = new CCondition(properties.Columns["Name"], SSOperationType.Equal, FeatureColumn.PropertyName).ToSql(command)
                + " AND " + new CCondition(properties.Columns["Value"], Operation, value).ToSql(command);
            return DALMaker.ColumnName(ds.Documents.IdColumn) + " IN (SELECT " + DALMaker.ColumnName(properties.Columns["DocumentId"])
                + " FROM " + DALMaker.TableName(properties) + " WHERE " + where + ")";
        }
    }
}

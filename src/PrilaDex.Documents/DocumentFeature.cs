using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Documents.Services;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;
using Symfonia.Common.StructTree.Struct;

namespace PrilaDex.Documents
{
    /// <summary>An extended feature of a document: its value of one dimension of its type's classifications.</summary>
    public interface IDocumentFeature
    {
        /// <summary>The dimension.</summary>
        IIdentifier Id { get; }

        /// <summary>The document's value; the element's identifier for a dimension of dictionary elements, null when unset.</summary>
        object Value { get; }
    }

    /// <summary>
    /// A document's value of a dimension, read from the table of the classification that holds the dimension
    /// (the row of the document's identifier).
    /// </summary>
    public class DocumentFeature : IDocumentFeature
    {
        public DocumentFeature(IIdentifier id, object value)
        {
            Id = id;
            Value = value;
        }

        public IIdentifier Id { get; }
        public object Value { get; }

        /// <summary>
        /// The document's values of the dimensions of the classifications of its type and of the types above it,
        /// one per dimension in the classifications' order and each one's dimension order.
        /// </summary>
        internal static List<IDocumentFeature> Read(IDocument document)
        {
            var features = new List<IDocumentFeature>();
            if (document.Id == null || document.Id.IsEmpty)
                return features;
            object record = document.Id.GuidId != Guid.Empty ? (object)document.Id.GuidId : document.Id.IntId;
            foreach (IClasification classification in ClassificationsOf(document.DocumentsType))
            {
                List<IClasificationDimension> dimensions = classification.ClasificationDef?.ClasificationDimensions;
                if (dimensions == null || dimensions.Count == 0)
                    continue;
                string columns = string.Join(", ", dimensions.Select(d => "[" + FClasifications.DimColumnName(d.Symbol).Replace("]", "]]") + "]"));
                object[] values = DALSql.Query("SELECT " + columns + " FROM " + FClasifications.Schema + "." + classification.TableName
                    + " WHERE " + FClasifications.ClasificationElementIdColumnName + " = @p0",
                    r => { var row = new object[dimensions.Count]; r.GetValues(row); return row; }, record).FirstOrDefault();
                for (int i = 0; i < dimensions.Count; i++)
                {
                    object value = values == null || values[i] is DBNull ? null : values[i];
                    if (value != null && dimensions[i].ElementKindUniqueId != Guid.Empty)
                    {
                        // A dictionary dimension keeps its element's id.
                        var elementId = new CIdentifier(Convert.ToInt32(value));
                        CResult.Verify(FElements.GetElement(elementId, out IElement element));
                        value = element != null ? new CIdentifier(element.Id) : elementId;
                    }
                    features.Add(new DocumentFeature(dimensions[i].Id, value));
                }
            }
            return features;
        }

        /// <summary>The type's own classifications, then those of the types above it.</summary>
        private static IEnumerable<IClasification> ClassificationsOf(IDocumentsType type)
        {
            if (type is IMultiClassifiable multi)
                return (multi.Classifications ?? new List<IClasification>()).Concat(multi.ParentClassifications ?? new List<IClasification>());
            var classifications = new List<IClasification>();
            var seen = new HashSet<Guid>();
            while (type != null && seen.Add(type.Id.GuidId))
            {
                if (type is DBDocumentsType stored)
                    classifications.AddRange(stored.Classifications.Where(c => !classifications.Exists(k => k.Id.GuidId == c.Id.GuidId)));
                if (CIdentifier.IsNullOrEmpty(type.ParentId))
                    break;
                CResult.Verify(FDocumentsTypes.GetDocumentsType(type.ParentId, out type));
            }
            return classifications;
        }
    }
}

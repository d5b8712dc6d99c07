/*
 * Turns a condition on one document column into an SQL fragment, with CCondition adding its
 * parameters to the given command. An identifier is compared with the Guid column or the integer
 * key column, depending on whether the value carries a Guid. A type Guid or a contractor is
 * matched through an IN subquery over the types table or the subjects table. Any other column is
 * compared under the name of its enum member.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;

namespace PrilaDex.Documents
{
    /// <summary>
    /// A condition on documents (read from the Documents table) by one of their data: the identifier (Guid or
    /// integer key), the type's Guid, a contractor among the subjects, or a data column of the same name.
    /// </summary>
    public class DocumentsCondition : ICondition
    {
        public DocumentsCondition(DocumentDataColumn column, object value) : this(column, SSOperationType.Equal, value) { }

        public DocumentsCondition(DocumentDataColumn column, SSOperationType operation, object value)
        {
            Column = column;
            Operation = operation;
            Value = value;
        }

        public SSLogic Logic => SSLogic.Main;
        public DocumentDataColumn Column { get; }
        public SSOperationType Operation { get; }
        public object Value { get; }

        public string ToSql(SqlCommand command)
        {
            var ds = new DataSetDocuments();
            switch (Column)
            {
                case DocumentDataColumn.Id:
                    // A Guid, or an identifier with a non-empty Guid, is compared with the Guid
                    // column; anything else, such as an int, with the key column.
                    return new CCondition(IsGuid(Value) ? ds.Documents.GuidColumn : ds.Documents.IdColumn, Operation, Value).ToSql(command);
                case DocumentDataColumn.TypeGuid:
                    // Keeps documents whose type key is among the keys of types whose Guid meets
                    // the value.
                    return _In(ds.Documents.TypeIdColumn, ds.DocumentsTypes.IdColumn, ds.DocumentsTypes.GuidColumn, null, command);
                case DocumentDataColumn.Contractor:
                    var subjects = ds.DocumentsSubjects;
                    // Only subjects of contractor kind count. The value is compared with the
                    // subject's Guid when it carries one, otherwise with the contractor key.
                    return _In(ds.Documents.IdColumn, subjects.DocumentIdColumn,
                        IsGuid(Value) ? subjects.SubjectGuidColumn : subjects.ContractorIdColumn,
                        new CCondition(subjects.SubjectKindColumn, (int)SubjectKind.Contractor), command);
                default:
                    // Adds a column named after the enum member to the Documents table, so the
                    // condition is rendered against a column of that name.
                    var column = new DataColumn(Column.ToString(), typeof(object));
                    ds.Documents.Columns.Add(column);
                    return new CCondition(column, Operation, Value).ToSql(command);
            }
        }

        /// <summary>
        /// The document's key among those of the inner table's rows that meet the value (NOT IN for the negative operations).
        /// </summary>
        string _In(DataColumn outer, DataColumn inner, DataColumn compared, ICondition extra, SqlCommand command)
        {
            // NotEqual and NotInList become Equal and In inside the subquery, with the negation
            // moved to NOT IN. Thus "contractor ≠ X" keeps every document without subject X,
            // including documents with no contractor at all, rather than any document that also
            // has some other contractor.
            bool negative = Operation == SSOperationType.NotEqual || Operation == SSOperationType.NotInList;
            SSOperationType operation = Operation == SSOperationType.NotEqual ? SSOperationType.Equal
                : Operation == SSOperationType.NotInList ? SSOperationType.In : Operation;
            string where = new CCondition(compared, operation, Value).ToSql(command);
            if (extra != null)
                where += " AND " + extra.ToSql(command);
            return DALMaker.ColumnName(outer) + (negative ? " NOT IN (" : " IN (") + "SELECT " + DALMaker.ColumnName(inner)
                + " FROM " + DALMaker.TableName(inner.Table) + " WHERE " + where + ")";
        }

        /// <summary>
        /// For a list, only the first element decides; an empty list is not Guid-based.
        /// </summary>
        static bool IsGuid(object value)
        {
            if (value is IIdentifier id) return id.GuidId != Guid.Empty;
            if (value is System.Collections.IEnumerable e && !(value is string))
                foreach (object v in e) return IsGuid(v);
            return value is Guid;
        }
    }
}

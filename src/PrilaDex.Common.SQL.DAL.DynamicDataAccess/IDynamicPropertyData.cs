using System;

namespace PrilaDex.Common.SQL.DAL.DynamicDataAccess
{
    /// <summary>
    /// A field of a table read at run time: its name (the column's) and its type.
    /// </summary>
    public interface IDynamicPropertyData
    {
        string FieldName { get; }

        Type FieldType { get; }
    }

    public class DynamicPropertyData : IDynamicPropertyData
    {
        public string FieldName { get; set; }

        public Type FieldType { get; set; }
    }
}

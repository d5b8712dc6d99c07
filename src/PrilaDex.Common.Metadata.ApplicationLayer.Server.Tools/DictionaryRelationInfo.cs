using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools
{
    /// <summary>What a dictionary field points at: the related data type and field, the member shown, and the filters on related data.</summary>
    public static class DataRelation
    {
        public enum DataType
        {
            TradeDictionary,
            TradeDictionaryElement
        }

        public enum DataTypeField
        {
            Id
        }

        /// <summary>A condition (an OData expression) on data of the given type.</summary>
        public class Filter
        {
            public Filter(DataType dataType, string condition)
            {
                RelatedDataType = dataType;
                Condition = condition;
            }

            public DataType RelatedDataType { get; }

            public string Condition { get; }
        }
    }

    /// <summary>The member of a related element that a dictionary field shows.</summary>
    public enum DisplayMemberType
    {
        Title
    }

    /// <summary>Builds the OData conditions of relation filters.</summary>
    public static class ApiFilterCondition
    {
        public static string eq(string field, string value)
        {
            return field + " eq '" + (value ?? string.Empty).Replace("'", "''") + "'";
        }
    }

    public class DictionaryRelationInfo
    {
        public DictionaryRelationInfo(DataRelation.DataType dataType, DataRelation.DataTypeField field, DisplayMemberType displayMember, IEnumerable<DataRelation.Filter> filters)
        {
            DataType = dataType;
            Field = field;
            DisplayMember = displayMember;
            Filters = (filters ?? Enumerable.Empty<DataRelation.Filter>()).ToList();
        }

        public DataRelation.DataType DataType { get; }

        public DataRelation.DataTypeField Field { get; }

        public DisplayMemberType DisplayMember { get; }

        public IList<DataRelation.Filter> Filters { get; }
    }
}

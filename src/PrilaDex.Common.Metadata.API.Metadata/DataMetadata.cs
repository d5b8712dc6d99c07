using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Common.Metadata.API.Metadata
{
    /// <summary>The definition of one field of a data name (a simple field or a relation with its own fields), at its path.</summary>
    public class DataMetadata
    {
        public DataMetadata()
        {
            Children = new List<DataMetadata>();
        }

        public string Name { get; set; }

        /// <summary>Path of the field without indexes, e.g. "/SaleDocument/DocumentPositions/DocumentPosition/Quantity".</summary>
        public string XPath { get; set; }

        public string DataType { get; set; }

        public string VisibleName { get; set; }

        public bool IsRelation { get; set; }

        public List<DataMetadata> Children { get; }

        /// <summary>This definition and all below it.</summary>
        public List<DataMetadata> GetAsFlatList()
        {
            return new[] { this }.Concat(Children.SelectMany(c => c.GetAsFlatList())).ToList();
        }
    }
}

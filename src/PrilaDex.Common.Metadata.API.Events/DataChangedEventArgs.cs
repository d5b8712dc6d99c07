using System;
using System.Collections.Generic;

namespace PrilaDex.Common.Metadata.API.Events
{
    /// <summary>Which records changed and how.</summary>
    public class DataChangedEventArgs : EventArgs
    {
        public DataChangeType ChangeType { get; set; }

        public IList<Identifier> IdsList { get; set; }
    }

    /// <summary>A changed record, by id and by Guid.</summary>
    public class Identifier
    {
        public Identifier()
        {
        }

        public Identifier(int id, Guid guid)
        {
            Id = id;
            Guid = guid;
        }

        public int Id { get; set; }

        public Guid Guid { get; set; }
    }
}

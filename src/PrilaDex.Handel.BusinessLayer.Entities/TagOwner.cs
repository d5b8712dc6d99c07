// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    /// <summary>
    /// A group of tags: its name and the Guid of the element group its tags are read from.
    /// </summary>
    public class TagOwner
    {
        public enum OwnerName
        {
            Orders,
            Customers,
            Items,
            Deliveries
        }

        public TagOwner(OwnerName name, Guid guid)
        {
            Name = name;
            Guid = guid;
        }

        public OwnerName Name { get; }

        public Guid Guid { get; }
    }
}

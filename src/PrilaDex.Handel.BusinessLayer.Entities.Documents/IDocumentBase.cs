// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities.Documents
{
    /// <summary>A trade record that belongs to a card-index catalogue.</summary>
    public interface IDocumentBase
    {
        int Id { get; }
        void SetCatalogId(int catalogId);
    }
}

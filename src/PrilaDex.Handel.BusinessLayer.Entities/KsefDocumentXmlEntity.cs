// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    public class KsefDocumentXmlEntity
    {
        public int Id { get; set; }
        public int DocumentId { get; set; }
        public short SchemaVersion { get; set; }
        public byte[] Xml { get; set; }
        public string Hash { get; set; }
        public string SellerNip { get; set; }
        public string ContextNip { get; set; }
    }
}

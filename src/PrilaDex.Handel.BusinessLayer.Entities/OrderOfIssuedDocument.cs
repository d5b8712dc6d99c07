// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    public class OrderOfIssuedDocument
    {
        public int Id { get; set; }
        public int Iddk { get; set; }
        public int Typdk { get; set; }
        /// <summary>The document's place in the order of issue (column SortOrder of HM.HW, mapped by name).</summary>
        public int SortOrder { get; set; }
    }
}

// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    public class Note
    {
        public int Super { get; set; }
        public int Id { get; set; }
        public short Flag { get; set; }
        public int Subtyp { get; set; }
        public int Typ { get; set; }
        public int Baza { get; set; }
        public string Opis { get; set; }
    }
}

// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.Core.Interfaces.DTO.Contractors
{
    /// <summary>Country from the common dictionary, as the trade module lists it.</summary>
    public class Country
    {
        public int Id { get; set; }
        public bool IsActive { get; set; }
        public string Name { get; set; }
        public string Shortcut { get; set; }
    }
}

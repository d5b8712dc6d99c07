using System;
using System.Collections.Generic;

namespace PrilaDex.OnlineLicencing.Interfaces.Entities
{
    /// <summary>
    /// A licence of a module: the module code, its number and kind ("Seryjna", "Proforma" ...).
    /// </summary>
    public class Licence
    {
        public string Module { get; set; }

        public string LicenceNumber { get; set; }

        public string Kind { get; set; }

        public string Prefix { get; set; }

        public List<Functionality> Functionalities { get; set; } = new List<Functionality>();
    }

    /// <summary>
    /// A functionality that a licence gives (its code and name), whether it is on, its user limit
    /// (0: none), its number limits and the day it ends.
    /// </summary>
    public class Functionality
    {
        public string Code { get; set; }

        public string Name { get; set; }

        public bool Enabled { get; set; }

        public int UseLimit { get; set; }

        public List<NumberLimit> Numbers { get; set; } = new List<NumberLimit>();

        public DateTime ValidTo { get; set; }
    }

    /// <summary>
    /// A limit that a functionality sets on a count (its name and the limit as the licence gives it).
    /// </summary>
    public class NumberLimit
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }
}

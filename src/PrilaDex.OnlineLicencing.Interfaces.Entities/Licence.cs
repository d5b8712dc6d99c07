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
    /// A functionality that a licence gives (its code and name) and whether it is on.
    /// </summary>
    public class Functionality
    {
        public string Code { get; set; }

        public string Name { get; set; }

        public bool Enabled { get; set; }
    }
}

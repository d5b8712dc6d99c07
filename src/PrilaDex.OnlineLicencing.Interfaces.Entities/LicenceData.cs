using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.OnlineLicencing.Interfaces.Entities
{
    /// <summary>
    /// The licences that a licence source holds.
    /// </summary>
    public class LicenceData
    {
        public LicenceCollection Licences { get; set; } = new LicenceCollection();

        /// <summary>True when a licence of the kind is among the licences.</summary>
        public bool HasAnyLicencesWithKind(string kind)
        {
            return Licences?.Items != null && Licences.Items.Any(l => string.Equals(l.Kind, kind, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>
    /// A set of licences.
    /// </summary>
    public class LicenceCollection
    {
        public List<Licence> Items { get; set; } = new List<Licence>();
    }
}

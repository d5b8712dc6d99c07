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
    }
}

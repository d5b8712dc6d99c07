namespace Symfonia.MF.Reports.Models.Utils
{
    /// <summary>A company database that the terminal can work in.</summary>
    public class Database
    {
        public string CompanyName { get; set; }

        public string InitialCatalog { get; set; }
    }
}

namespace PrilaDex.OnlineLicencing.ApplicationLayer.Interfaces
{
    /// <summary>
    /// A company database recorded in the list of databases that share one licence, by its
    /// unique name.
    /// </summary>
    public class MultiCompanyDatabaseRecord
    {
        public string UniqueName { get; set; }
    }
}
